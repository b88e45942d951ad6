/*
 * Fixed manufacturer identity pairing the Verifone enum value with the display name "Verifone".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class VerifoneManufacturer : IPinPadManufacturer
    { 
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Verifone;
        public string Name => "Verifone";
    }
}
