/*
 * Internal command codes numbered implicitly 0 to 13, unlike DskPinPadCommandEnum, so members with
 * the same name differ, for example Purchase is 2 here and 10 there.
 */
namespace PinPadService.Enums
{
    enum RaiffeisenPinPadCommandEnum
    {
        HandShake,
        Hold,
        Purchase,
        PurchaseCashBack,
        VoidLast,
        GetLoyaltyID,
        Refund,
        Preauthorization,
        Completion,
        MOTO,
        VoidPrev,
        TransactionCancelation,
        TransactionCreditCard,
        TransactionDuplicatCancelation
    }
}
