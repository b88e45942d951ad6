namespace PinPadService.Enums
{
    enum DskPinPadCommandEnum
    {
        HandShake = 0,
        Hold = 1,
        Purchase = 2,
        PurchaseCashBack = 3,
        VoidLast = 4,
        GetLoyaltyID = 5
    }
}
