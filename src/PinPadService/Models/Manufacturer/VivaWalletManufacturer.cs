/*
 * Fixed manufacturer identity pairing the VivaWallet enum value with the display name
 * "VivaWallet".
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class VivaWalletManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.VivaWallet;
        public string Name => "VivaWallet";
    }
}
