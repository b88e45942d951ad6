/*
 * Names the KaspiPOS commands; each Description holds a request path fragment, and Refund's
 * Description is empty.
 */
using System;
using System.ComponentModel;

namespace PinPadService.Enums.KaspiPOS
{
    #region Вспомогательные Enum
    public enum KaspiPOSCommandsEnum
    {
        [Description("/payment?amount=")]
        Payment,
        [Description("/status/")]
        Status,
        [Description("")]
        Refund
    }
    #endregion
}
