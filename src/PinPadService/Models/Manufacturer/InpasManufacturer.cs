/*
 * Fixed manufacturer identity pairing the Inpas enum value with the name "Inpas".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class InpasManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Inpas;
        public string Name => "Inpas";
    }
}
