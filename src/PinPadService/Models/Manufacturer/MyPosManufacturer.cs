/*
 * Fixed manufacturer identity pairing the MyPos enum value with the name "MyPos".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class MyPosManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.MyPos;
        public string Name => "MyPos";
    }
}
