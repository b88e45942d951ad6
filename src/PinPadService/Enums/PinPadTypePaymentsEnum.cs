/*
 * Public payment kinds: Card is 0, the default, and QRcode is 1.
 */
namespace PinPadService.Enums
{
    public enum PinPadTypePaymentsEnum
    {
        Card,
        QRcode
    }
}
