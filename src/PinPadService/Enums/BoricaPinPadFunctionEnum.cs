/*
 * Internal enum whose member values each fit in one byte, with a Display key for the purchase,
 * cash-back, combined and end-of-day functions.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    enum BoricaPinPadFunctionEnum
    {
        [Display("strPurchase")]
        Purchase = 0x31,


        [Display("strCashBack")]
        CashBack = 0x32,

        [Display("strPurchaseCashBack")]
        PurchaseCashBack = 0x33,

        [Display("strEndDay")]
        EndDay = 0x43
    }
}
