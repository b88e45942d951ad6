/*
 * Empty type with only a parameterless constructor; it carries no data.
 */
namespace PinPadService.Models.KaspiPOS
{
    internal class KaspiPOSQRModelRes {
        public KaspiPOSQRModelRes() { }
    }
}
