/*
 * Public error codes with the same values and keys as DskPinPadErrorEnum, plus InvalidCardType at
 * 0x66.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum RaiffeisenPinPadErrorEnum
    {
        /// <summary>
        /// ApprovedTransaction is 0 and the default; the next eight members take 1 to 8 in order,
        /// so Busy is 8.
        /// </summary>
        [Display("strApprovedTransaction")]
        ApprovedTransaction = 0,
        [Display("strWrongVersion")]
        WrongVersion,
        [Display("strFormatError")]
        FormatError,
        [Display("strRejectedTransaction")]
        RejectedTransaction,
        [Display("strDifferentCurrency")]
        DifferentCurrency,
        [Display("strUnableVoid")]
        UnableVoid,
        [Display("strTimeOutCustomer")]
        TimeOutCustomer,
        [Display("strCancel")]
        Cancel,
        [Display("strBusy")]
        Busy,
        [Display("strGeneralError")]
        GeneralError = 0x58,
        [Display("strInvalidMessageNumber")]
        InvalidMessageNumber = 0x64,
        [Display("strInvalidSequanceNumber")]
        InvalidSequanceNumber = 0x65,
        /// <summary>
        /// The Display key for InvalidCardType is strInvalidCard, not the member name prefixed with
        /// str as elsewhere.
        /// </summary>
        [Display("strInvalidCard")]
        InvalidCardType = 0x66,
        [Display("strMissingLoyaltyID")]
        MissingLoyaltyID = 0x78
    }
}
