/*
 * Pairs a SupportedPinPadManufacturers value with a name; both are read-only.
 */
using PinPadService.Enums;

namespace PinPadService.Interfaces
{
    public interface IPinPadManufacturer
    {
        SupportedPinPadManufacturers Manufacturer { get; }
        string Name { get; }
    }
}
