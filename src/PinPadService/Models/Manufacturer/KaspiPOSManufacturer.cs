/*
 * Fixed manufacturer identity pairing the KaspiPOS enum value with the display name "KaspiPOS".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class KaspiPOSManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.KaspiPOS;
        public string Name => "KaspiPOS";
    }
}
