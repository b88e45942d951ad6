/*
 * Describes a request as a command plus an ordered list of fields, each with a tag, a length and a
 * text value.
 */
using PinPadService.Enums.VivaWallet;
using System.Collections.Generic;

namespace PinPadService.Models.VivaWallet
{
    public class TLVReqModelFieldVW
    {
        public VWalletFieldReqEnum TagField { get; set; }

        public int Lengt { get; set; }

        public string Value { get; set; }
    }

    public class TLVReqModelVW
    {
        public VWalletPinPadCommandEnum Command { get; set; }
        public List<TLVReqModelFieldVW> TLV { get; set; }


    }
}
