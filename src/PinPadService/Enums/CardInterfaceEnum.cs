/*
 * Card read methods, numbered 0 to 3 in declaration order, each tied to a Display string key.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum CardInterfaceEnum
    {
        [Display("strChip")]
        Chip,
        [Display("strContactless")]
        Contactless,
        [Display("strMagnetic")]
        Magnetic,
        [Display("strManuel")]
        Manuel
    }
}
