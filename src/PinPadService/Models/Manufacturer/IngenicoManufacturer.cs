/*
 * Fixed manufacturer identity pairing the Ingenico enum value with the display name "Ingenico".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class IngenicoManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Ingenico;
        public string Name => "Ingenico";
    }
}
