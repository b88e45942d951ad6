/*
 * Fixed manufacturer identity pairing the DSK enum value with the name "DSK".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class DskManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.DSK;
        public string Name => "DSK";

    }
}
