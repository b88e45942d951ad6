/*
 * Public enum of one-byte response codes: abort, accept and three authorisation replies.
 */
namespace PinPadService.Enums
{
    public enum BoricaPinPadResponseEnum
    {
        RequestAbort = 0x32,

        RequestAccept = 0x33,

        AuthorisationAmount = 0x35,

        AuthorisationAmountCashBack = 0x37,

        AuthorisationEndDay = 0x4A
    }
}
