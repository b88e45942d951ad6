using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Resources;

namespace PinPadService.Models.Manufacturer
{
    internal class VivaWalletManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.VivaWallet;
        public string Name => "VivaWallet";
    }
}
