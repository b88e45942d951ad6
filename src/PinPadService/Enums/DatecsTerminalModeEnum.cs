/*
 * Public terminal modes: Unknown is set explicitly to 0 and the rest are numbered 1 to 7 in
 * declaration order, so Test is 7; each has a Display key.
 */
using Common.Helpers;

namespace PinPadService.Enums
{
    [MixedFlag]
    public enum DatecsTerminalMode
    {
        [Display("strUnknown")]
        Unknown = 0x00,
        [Display("strTrading")]
        Trading,
        [Display("strTradingRef")]
        TradingRef,
        [Display("strTradingCashback")]
        TradingCashback,
        [Display("strHotel")]
        Hotel,
        [Display("strRestaurant")]
        Restaurant,
        [Display("strBank")]
        Bank,
        [Display("strTest")]
        Test
    }
}
