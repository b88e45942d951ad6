/*
 * Public card-scheme codes 1 to 6 plus Borica at 10, each with a Display key; 0 has no member, so
 * default(PaymentSystemEnum) is unnamed.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum PaymentSystemEnum
    {
        [Display("strPacificVISA")]
        PacificVISA = 1,
        [Display("strMASTERCARD")]
        MASTERCARD = 2,
        [Display("strVISA")]
        VISA = 3,
        [Display("strAMEX")]
        AMEX = 4,
        [Display("strJCB")]
        JCB = 5,
        [Display("strDISCOVER")]
        DISCOVER = 6,
        [Display("strBorica")]
        Borica = 10
    }
}
