using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Resources;

namespace PinPadService.Models.Manufacturer
{
    internal class UndefinedManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Undefined;
        public string Name => string.Empty;

    }
}
