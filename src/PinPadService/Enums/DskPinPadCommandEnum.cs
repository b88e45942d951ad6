/*
 * Internal command codes grouped by tens; Authorization, with no explicit value, becomes 31.
 */
namespace PinPadService.Enums
{
    enum DskPinPadCommandEnum
    {
        HandShake = 0,
        Hold = 1,
        Purchase = 10,
        PurchaseCashBack = 11,
        VoidLast = 20,
        GetLoyaltyID = 30,
        Authorization
    }
}
