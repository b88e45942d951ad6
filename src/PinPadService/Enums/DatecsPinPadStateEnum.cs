/*
 * Internal state codes; 0x43 and 0x52 are the ASCII codes of C and R, matching the member
 * suffixes.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    enum DatecsPinPadStateEnum
    {
        [Display("strNoReversal")]
        NoReversal = 0x00,
        [Display("strHangTransaction")]
        HangTransaction_C = 0x43,
        [Display("strReversal")]
        Reversal_R = 0x52
    }
}
