/*
 * Identity with the Undefined enum value and an empty name, used by UndefinedPinPadConfiguration.
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class UndefinedManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Undefined;
        public string Name => string.Empty;

    }
}
