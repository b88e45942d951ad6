/*
 * Fixed Raiffeisen identity, returned by RaiffeisenStaticDefaultPinPadConfiguration for its
 * manufacturer info.
 */
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models.Manufacturer
{
    internal class RaiffeisenManufacturer : IPinPadManufacturer
    {
        public SupportedPinPadManufacturers Manufacturer => SupportedPinPadManufacturers.Raiffeisen;
        public string Name => "Raiffeisen";

    }
}
