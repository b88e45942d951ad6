using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Resources;

namespace PinPadService.Models.Manufacturer
{
    internal class DatecsManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Datecs;
        public string Name => "Datecs";

    }
}
