/*
 * Public enum of error codes, each with a Display key; the values are scattered, not sequential.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag(1)]
    public enum BoricaPinPadErrorEnum
    {
        /// <summary>
        /// NoError is zero, so the enum's default value means no error. GeneralError is 1, and
        /// every other member uses a five-digit value.
        /// </summary>
        [Display("strNoError")]
        NoError = 0,

        [Display("strStopCustomer")]
        StopCustomer = 12599,

        [Display("strTimeOutCustomer")]
        TimeOutCustomer = 12600,

        [Display("strRejectBorica")]
        RejectBorica = 12344,

        [Display("strUnrecoverableError")]
        UnrecoverableError = 12592,

        [Display("strTechnicalError")]
        TechnicalError = 12343,

        [Display("strDifferentCurrency")]
        DifferentCurrency = 12356,

        [Display("strTechnicalErrorHost")]
        TechnicalErrorHost = 12358,

        [Display("strProtocolError")]
        ProtocolError = 14384,

        [Display("strInvalidCard")]
        InvalidCard = 13104,

        [Display("strGeneralError")]
        GeneralError = 1
    }
}
