/*
 * Builds pipe-separated text requests for a pin pad from field templates and returns each request
 * as a single byte frame. A request first selects its template from the lazily built
 * TLVTagsModelVWRequests list into the shared TLVCommandModel field. It then writes the call's
 * values into that template's fields, and GenerateStrCommand joins the fields and puts a
 * zero-padded length in front. DoTransaction(amount, sessionId) builds a sale request and
 * GenericPinPadCommand builds a last-receipt request; all other interface methods throw
 * NotImplementedException. Templates are edited in place, so values written by one call stay in
 * the list until the next call of that kind overwrites them.
 */
using PinPadService.Borica.Extentions;
using PinPadService.Enums;
using PinPadService.Enums.VivaWallet;
using PinPadService.Interfaces;
using PinPadService.Models;
using PinPadService.Models.VivaWallet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace PinPadService.BaseCommandsGenerators
{
    class VivaWalletPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        #region Models

        /// <summary>
        /// Template of the request being built. It is null until DoTransaction or
        /// getLastReceiptRequest selects one, and GetLengTLVModel and GenerateStrCommand both read
        /// it.
        /// </summary>
        TLVReqModelVW TLVCommandModel;

        List<TLVReqModelVW> tLVTagsModelVWRequests;

        /// <summary>
        /// Built on first read with a sale template and a last-receipt template, each field
        /// carrying a Lengt and a starting Value. msgLength is the last entry in both, which
        /// GenerateStrCommand relies on. Setting null makes the next read rebuild the defaults.
        /// </summary>
        protected List<TLVReqModelVW> TLVTagsModelVWRequests
        {
            get
            {
                if (tLVTagsModelVWRequests == null)
                {
                    // The four Reserved entries have empty values but each still adds a separator,
                    // so the sale body has four empty slots after msgOpt.
                    tLVTagsModelVWRequests = new List<TLVReqModelVW>()
                    {
                        new TLVReqModelVW(){Command = VWalletPinPadCommandEnum.txSaleRequest,
                            TLV = new List<TLVReqModelFieldVW>() {
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.sessionId, Lengt = 6, Value=string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgType,Lengt = 3, Value = "200"},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgCode,Lengt = 2, Value = "00"},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.uniqueTxnId,Lengt = 32,Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.amount,Lengt = 13, Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgOpt,Lengt = 4,Value = "0000"},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.Reserved,Lengt = 0, Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.Reserved,Lengt = 0,Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.Reserved,Lengt = 0,Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.Reserved,Lengt = 0, Value = string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgLength,Lengt = 4 , Value = string.Empty }
                                                                }
                        },
                        new TLVReqModelVW(){Command = VWalletPinPadCommandEnum.getLastReceiptRequest,
                            TLV = new List<TLVReqModelFieldVW>() {
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.sessionId, Lengt = 6, Value=string.Empty},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgType,Lengt = 3, Value = "700"},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgCode,Lengt = 2, Value = "00"},
                                                                new TLVReqModelFieldVW(){TagField = VWalletFieldReqEnum.msgLength,Lengt = 4 , Value = string.Empty }
                                                                }
                        }
                    };
                }

                return tLVTagsModelVWRequests;
            }

            set => tLVTagsModelVWRequests = value;
        }

        #endregion

        #region IPinPadCommandsGenerator

        public byte[][] Authorization(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the Lengt of the first field with that tag in the current template. It serves as
        /// the pad width for the session id, the transaction id and the length prefix.
        /// </summary>
        private int GetLengTLVModel(VWalletFieldReqEnum fieldEnum)
        {
            return TLVCommandModel.TLV.Where(w => w.TagField == fieldEnum).FirstOrDefault().Lengt;
        }

        /// <summary>
        /// Written after every value and after the length prefix.
        /// </summary>
        string sep = "|";
        /// <summary>
        /// Appends each value followed by a separator. On reaching msgLength, it counts the body
        /// plus one leading separator, left-pads that count with zeros to msgLength's Lengt, and
        /// puts it in front. For session "000001", the last-receipt body "000001|700|00|" has 14
        /// characters, so the count is 15 and the result is "0015|000001|700|00|".
        /// </summary>
        private string GenerateStrCommand() 
        {
            string str = string.Empty;
            foreach (TLVReqModelFieldVW fieldVW in TLVCommandModel.TLV)
            {
                if (fieldVW.TagField != VWalletFieldReqEnum.msgLength)
                {
                    str += fieldVW.Value.ToString() + sep;
                }
                else
                {
                    str = (sep + str).Length.ToString().PadLeft(GetLengTLVModel(VWalletFieldReqEnum.msgLength),'0')+sep+str;
                }
            }

            return str;
        }

        /// <summary>
        /// Takes the previous session id as a number string and sends it plus one, zero-padded to
        /// six. For example, "000041" becomes "000042" and a null string converts to 0, giving
        /// "000001". Non-digits make Convert.ToInt32 throw, and "999999" gives the seven-character
        /// "1000000" because PadLeft never truncates.
        /// </summary>
        public byte[][] DoTransaction(decimal amount,string sessionId)
        {
            TLVCommandModel = TLVTagsModelVWRequests.FindAll(x => x.Command == VWalletPinPadCommandEnum.txSaleRequest).FirstOrDefault();
            sessionId = Convert.ToString(Convert.ToInt32(sessionId) + 1).PadLeft(GetLengTLVModel(VWalletFieldReqEnum.sessionId), '0');
            TLVCommandModel.TLV.Where(w => w.TagField == VWalletFieldReqEnum.sessionId).ToList().ForEach(f => f.Value = sessionId);
            // Written with two decimals and an invariant decimal point, so 12.5 becomes "12.50"
            // whatever the current culture.
            TLVCommandModel.TLV.Where(w => w.TagField == VWalletFieldReqEnum.amount).ToList().ForEach(f => f.Value = amount.ToString("0.00", CultureInfo.InvariantCulture));
            // The local time as 14 digits, left-padded with 18 spaces to the 32 set by the
            // template.
            TLVCommandModel.TLV.Where(w => w.TagField == VWalletFieldReqEnum.uniqueTxnId).ToList().ForEach(f => f.Value = DateTime.Now.ToString("yyyyMMddHHmmss").PadLeft(GetLengTLVModel(VWalletFieldReqEnum.uniqueTxnId), ' '));
            // The whole request goes out as one frame, its bytes produced by ConvertNotValid from
            // the joined string.
            return new byte[][] { ConvertToByteArrayExtentions.ConvertNotValid(GenerateStrCommand()) };
        }

        public byte[][] GenericPinPadCommand<Command, Value>(Command comand, Value value)
        {
            // Both arguments pass through Convert.ChangeType to their own types and are then cast.
            // The command must therefore unbox to VWalletPinPadCommandEnum, and a Value that is
            // not a string fails the cast with InvalidCastException.
            VWalletPinPadCommandEnum cmd = (VWalletPinPadCommandEnum)Convert.ChangeType(comand, typeof(Command));
            string sessionId = (string)Convert.ChangeType(value, typeof(Value));

            // Only getLastReceiptRequest is handled; any other command throws
            // NotImplementedException with a message.
            switch (cmd)
            {
                case VWalletPinPadCommandEnum.getLastReceiptRequest: return getLastReceiptRequest(sessionId);
                default:
                    throw new NotImplementedException("Command has not exist in generator");
            }
        }

        /// <summary>
        /// Uses the same session id rule as DoTransaction. The last-receipt template has no amount
        /// or transaction id, so only the session id changes between calls.
        /// </summary>
        private byte[][] getLastReceiptRequest(string sessionId)
        {
            TLVCommandModel = TLVTagsModelVWRequests.FindAll(x => x.Command == VWalletPinPadCommandEnum.getLastReceiptRequest).FirstOrDefault();
            sessionId = Convert.ToString(Convert.ToInt32(sessionId) + 1).PadLeft(GetLengTLVModel(VWalletFieldReqEnum.sessionId), '0');
            TLVCommandModel.TLV.Where(w => w.TagField == VWalletFieldReqEnum.sessionId).ToList().ForEach(f => f.Value = sessionId);
            return new byte[][] { ConvertToByteArrayExtentions.ConvertNotValid(GenerateStrCommand()) };
        }

        public byte[][] DoTransaction(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] EndDay()
        {
            throw new NotImplementedException();
        }

        public byte[][] EndTransaction()
        {
            throw new NotImplementedException();
        }

        public byte[][] GetStatus()
        {
            throw new NotImplementedException();
        }

        public byte[][] OpenConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] Ping()
        {
            throw new NotImplementedException();
        }

        public byte[][] PinPadInfo()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Purchase and the other operation methods below throw; sale requests are built only by
        /// DoTransaction(amount, sessionId).
        /// </summary>
        public byte[][] Purchase(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] Purchase(decimal amount, decimal tip)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            throw new NotImplementedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotImplementedException();
        }

        public byte[][] ReceiveData(byte[] data)
        {
            throw new NotImplementedException();
        }

        public byte[][] Refound(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] SendConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] TestBankConnection()
        {
            throw new NotImplementedException();
        }

        public byte[][] Transaction(TransactionRecordEnum type)
        {
            throw new NotImplementedException();
        }

        public byte[][] TransactionCount()
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
