using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Resources;

namespace PinPadService.Models.Manufacturer
{
    internal class RaiffeisenManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Raiffeisen;
        public string Name => "Raiffeisen";

    }
}
