/*
 * Lists the transaction result codes 0 to 33 as a public enum, each member tagged with a Display
 * key string; because of a gap at 15, that code has no member.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag(1)]
    public enum BoricaErrorEnum
    {
        /// <summary>
        /// Zero is the approval code, so the enum's default value, including an unset field, reads
        /// as ApprovedTransaction; confirm that a response was actually parsed before relying on
        /// it.
        /// </summary>
        [Display("strApprovedTransaction")]
        ApprovedTransaction = 0,

        [Display("strReferToCardIssuer")]
        ReferToCardIssuer = 1,

        [Display("strPickUpTheCard")]
        PickUpTheCard = 2,

        [Display("strRejectedTransaction")]
        RejectedTransaction = 3,

        [Display("strTechnicalProblem")]
        TechnicalProblem = 4,

        [Display("strAdditionCardholderVerification")]
        AdditionCardHolderVerification = 5,

        [Display("strInvalidTransaction")]
        InvalidTransaction = 6,

        [Display("strInvalidAmount")]
        InvalidAmount = 7,

        [Display("strInvalidCardNumber")]
        InvalidCardNumber = 8,

        [Display("strUnableRouteIssuer")]
        UnableRouteIssuer = 9,

        [Display("strNoFileRecord")]
        NoFileRecord = 10,

        [Display("strFileTemporaryUnaccessible")]
        FileTemporaryUnaccessible = 11,

        [Display("strFormatError")]
        FormatError = 12,

        [Display("strNoIssuer")]
        NoIssuer = 13,

        [Display("strExpiredCard")]
        ExpiredCard = 14,

        /// <summary>
        /// The numbering skips 15: casting 15 gives a value that Enum.IsDefined rejects, whose
        /// ToString() is "15", and which has no Display key.
        /// </summary>
        [Display("strPinTriesExceeded")]
        PinTriesExceeded = 16,

        [Display("strInsufficientFunds")]
        InsufficientFunds = 17,

        [Display("strNoAccount")]
        NoAccount = 18,

        [Display("strIncorrectPin")]
        IncorrectPin = 19,

        [Display("strExceedsLimit")]
        ExceedsLimit = 20,

        [Display("strSecurityViolation")]
        SecurityViolation = 21,

        [Display("strResponseLate")]
        ResponseLate = 22,

        [Display("strUnavailableAccount")]
        UnavailableAccount = 23,

        [Display("strUnacceptablePin")]
        UnacceptablePin = 24,

        [Display("strNetworkError")]
        NetworkError = 25,

        [Display("strTimeOut")]
        Timeout = 26,

        [Display("strCommunicationError")]
        CommunicationError = 27,

        [Display("strCCVVS2Error")]
        CCVVS2Error = 28,

        [Display("strPartialTransaction")]
        PartialTransaction = 29,

        [Display("strCryptographicError")]
        CryptographicError = 30,

        [Display("strAuthenticationError")]
        AuthenticationError = 31,

        [Display("strDuplicateTransaction")]
        DuplicateTransaction = 32,

        /// <summary>
        /// Highest member; any code above 33 cast to this type also has no name or Display key.
        /// </summary>
        [Display("strSystemError")]
        SystemError = 33
    }
}
