/*
 * Fixed manufacturer identity pairing the Borica enum value with the name "Borica".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class BoricaManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Borica;
        public string Name => "Borica";

    }
}
