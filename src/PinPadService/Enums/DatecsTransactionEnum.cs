/*
 * Public transaction-type codes stored in a byte, with explicit values that skip 3, 4, 8 and 0x0B
 * to 0x0D.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum DatecsTransactionEnum : byte
    {
        [Display("strUnknown")]
        Unknown = 0x00,
        [Display("strPurchase")]
        Purchase = 0x01,
        [Display("strPurchaseCashBack")]
        PurchaseCashBack = 0x02,
        [Display("strAuthorization")]
        Authorization = 0x05,
        [Display("strPurchaseCode")]
        PurchaseCode = 0x06,
        [Display("strVoidPurchase")]
        VoidPurchase = 0x07,
        [Display("strVoidAuthorization")]
        VoidAuthorization = 0x09,
        /// <summary>
        /// EndDay uses the Display key strEndDayTransaction, not the strEndDay key of
        /// DatecsPinPadErrorEnum.EndDay.
        /// </summary>
        [Display("strEndDayTransaction")]
        EndDay = 0x0A,
        [Display("strTestBankConnection")]
        TestBankConnection = 0x0E
    }
}
