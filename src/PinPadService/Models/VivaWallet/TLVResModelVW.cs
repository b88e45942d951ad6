/*
 * Holds one response field: the tag it fills and the text received for it.
 */
using PinPadService.Enums.VivaWallet;

namespace PinPadService.Models.VivaWallet
{
    public class TLVResModelFieldVW
    {
        public VWalletFieldResEnum TagField { get; set; }

        public string Value { get; set; }
    }
}
