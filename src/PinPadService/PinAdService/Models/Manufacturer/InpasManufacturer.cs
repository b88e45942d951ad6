using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Resources;

namespace PinPadService.Models.Manufacturer
{
    internal class InpasManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Inpas;
        public string Name => "Inpas";
    }
}
