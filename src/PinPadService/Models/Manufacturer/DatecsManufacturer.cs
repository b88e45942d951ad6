/*
 * Fixed manufacturer identity pairing the Datecs enum value with the name "Datecs".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class DatecsManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Datecs;
        public string Name => "Datecs";

    }
}
