/*
 * Internal data field codes with explicit hex values; RaiffeisenPinPadDataEnum repeats each with
 * the same value.
 */
namespace PinPadService.Enums
{
    enum DskPinPadDataEnum
    {
        Amount = 0x42,
        SecondaryAmount = 0x43,
        AuthorizationCode = 0x46,
        CurrencyCode = 0x54,
        TerminlalID = 0x51,
        HoldTime = 0x4B,
        LoyaltyID = 0x4C,
        SystemID = 0x4D,
        PanStart = 0x71
    }
}
