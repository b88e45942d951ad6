/*
 * Holds an empty abstract base class and a model pairing a command with its list of tag-value
 * fields.
 */
using PinPadService.Models.VivaWallet;
using System.Collections.Generic;

namespace PinPadService.Enums.VivaWallet
{
    abstract class EVWalletrespCodeResp
    {
        protected EVWalletrespCodeResp()
        {

        }
    }

    public class TLVResModelVW
    {
        public VWalletPinPadCommandEnum Command { get; set; }
        public List<TLVResModelFieldVW> TagValue { get; set; }
    }
}
