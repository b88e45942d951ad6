/*
 * Builds the byte messages sent to a myPOS terminal from a cached set of per-command templates,
 * each a dictionary of "KEY=value" lines. GenericPinPadCommand stores the session id (SID) or
 * original session id (OSID) passed as its value and, for most commands, renders the matching
 * template at once. Purchase(decimal) fills in the amount and renders the purchase template.
 * GenerateCommand writes the stored SID into the template, joins the values with CRLF and passes
 * the text to AddHeader, which prefixes a two-byte length before Latin-1 encoding. The templates,
 * SID and OSID are instance state, so a purchase needs GenericPinPadCommand(PURCHASE, sid) first
 * and then Purchase(amount) on the same instance.
 */
using Common.Enums;
using PinPadService.Enums;
using PinPadService.Enums.MyPos;
using PinPadService.Interfaces;
using PinPadService.Models.MyPos;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PinPadService.BaseCommandsGenerators
{
    /// <summary>
    /// Only GenericPinPadCommand and Purchase(decimal) produce messages; the other interface
    /// members throw NotImplementedException.
    /// </summary>
    internal class MyPosPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// These are fixed lines shared by every template; method is a prefix that each template
        /// completes with the command's enum name, e.g. "METHOD=" + "GET_STATUS".
        /// </summary>
        private readonly string protocol = "PROTOCOL=IPP";
        private readonly string version = "VERSION=200";
        private readonly string method = "METHOD=";
        /// <summary>
        /// Backing field for MyPosReqCommandModels; it is null until the first access builds the
        /// templates.
        /// </summary>
        private List<MyPosCommandModel> myPosRequest;
        /// <summary>
        /// GenerateCommand writes this session id into the SID entry of whichever command it
        /// renders next. It is kept until GenericPinPadCommand sets it again, so CANCEL_TX and
        /// COMPLETE_TX, which do not change it, reuse the previous value.
        /// </summary>
        private string SID;
        /// <summary>
        /// Original session id, copied into the SID_ORIGINAL entry of the CANCEL_TX or COMPLETE_TX
        /// template.
        /// </summary>
        private string OSID;
        /// <summary>
        /// These are templates for the six renderable commands, built on first access and then
        /// cached for the instance's lifetime. Later calls change the dictionaries in place (SID,
        /// SID_ORIGINAL, AMOUNT), so a value set for one message stays until it is overwritten. An
        /// entry still holding an empty string renders as a bare CRLF line. Because the property is
        /// protected virtual, a subclass can return its own list.
        /// </summary>
        protected virtual List<MyPosCommandModel> MyPosReqCommandModels
        {
            get
            {
                if (myPosRequest is null)
                {
                    myPosRequest = new List<MyPosCommandModel>
                    {
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.GET_STATUS,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                {  MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.GET_STATUS.ToString() },
                                { MyPosPropertyEnum.SID, "" }
                            }
                        },
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.PURCHASE,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                { MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.PURCHASE.ToString() },
                                { MyPosPropertyEnum.SID, "" },
                                { MyPosPropertyEnum.AMOUNT,"" },
                                { MyPosPropertyEnum.CURRENCY, "CURRENCY=975"},
                                { MyPosPropertyEnum.LANG, "LANG=EN"},
                            }
                        },
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.COMPLETE_TX,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                { MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.COMPLETE_TX.ToString() },
                                { MyPosPropertyEnum.SID, "" },
                                { MyPosPropertyEnum.SID_ORIGINAL, "" }
                            }
                        },
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.CANCEL_TX,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                { MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.CANCEL_TX.ToString() },
                                { MyPosPropertyEnum.SID, "" },
                                { MyPosPropertyEnum.SID_ORIGINAL, "" }
                            }
                        },
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.ACTIVATE,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                { MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.ACTIVATE.ToString() },
                                { MyPosPropertyEnum.SID, "" }
                            }
                        },
                        new MyPosCommandModel
                        {
                            MyPosCommand = MyPosCommandEnum.UPDATE,
                            myPosPropertyEnums = new Dictionary<MyPosPropertyEnum, string>{
                                { MyPosPropertyEnum.PROTOCOL, protocol },
                                { MyPosPropertyEnum.Version, version },
                                { MyPosPropertyEnum.METHOD, method+MyPosCommandEnum.UPDATE.ToString() },
                                { MyPosPropertyEnum.SID, "" },
                                { MyPosPropertyEnum.LANG, "LANG=EN"},
                            }
                        }
                    };
                }
                return myPosRequest;
            }
        }
        /// <summary>
        /// Convert.ChangeType to the argument's own type returns it boxed, and the cast then
        /// unboxes it, so Command is expected to be MyPosCommandEnum. Value is turned into a string
        /// the same way, so it must be a string; a null value passes through as null.
        /// </summary>
        public byte[][] GenericPinPadCommand<Command, Value>(Command comand, Value value)
        {
            var cmd = (MyPosCommandEnum)Convert.ChangeType(comand, typeof(Command));
            switch (cmd)
            {
                // PURCHASE only stores the SID and returns an empty array; the message itself
                // comes from a later Purchase(amount) call.
                case MyPosCommandEnum.PURCHASE:
                    SID = (string)Convert.ChangeType(value, typeof(Value));
                    return new byte[0][];
                case MyPosCommandEnum.GET_STATUS:
                    SID = (string)Convert.ChangeType(value, typeof(Value));
                    return new byte[][] { GenerateCommand(MyPosCommandEnum.GET_STATUS) };
                // Here the value is the original session id and goes into SID_ORIGINAL; the SID
                // line keeps the earlier stored value.
                case MyPosCommandEnum.CANCEL_TX:
                    OSID = (string)Convert.ChangeType(value, typeof(Value));
                    MyPosReqCommandModels.Where(x=>x.MyPosCommand == MyPosCommandEnum.CANCEL_TX).ToList().ForEach(s=>s.myPosPropertyEnums[MyPosPropertyEnum.SID_ORIGINAL]=OSID);
                    return new byte[][] { GenerateCommand(MyPosCommandEnum.CANCEL_TX) };
                case MyPosCommandEnum.COMPLETE_TX:
                    OSID = (string)Convert.ChangeType(value, typeof(Value));
                    MyPosReqCommandModels.Where(x=>x.MyPosCommand == MyPosCommandEnum.COMPLETE_TX).ToList().ForEach(s=>s.myPosPropertyEnums[MyPosPropertyEnum.SID_ORIGINAL]=OSID);
                    return new byte[][] { GenerateCommand(MyPosCommandEnum.COMPLETE_TX) };
                case MyPosCommandEnum.ACTIVATE:
                    SID = (string)Convert.ChangeType(value, typeof(Value));
                    return new byte[][] { GenerateCommand(MyPosCommandEnum.ACTIVATE) };
                case MyPosCommandEnum.UPDATE:
                    SID = (string)Convert.ChangeType(value, typeof(Value));
                    return new byte[][] { GenerateCommand(MyPosCommandEnum.UPDATE) };
                // Any other enum value throws NotImplementedException.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Renders one template into wire bytes. FirstOrDefault returns null for a command with no
        /// template, and the next line then throws NullReferenceException.
        /// </summary>
        public byte[] GenerateCommand(MyPosCommandEnum command, byte[] data = null)
        {
            var toSend = MyPosReqCommandModels.Where(w => w.MyPosCommand == command).FirstOrDefault();
            // The stored SID is inserted verbatim: unlike AMOUNT, no key prefix is added here.
            toSend.myPosPropertyEnums[MyPosPropertyEnum.SID] = SID;
            string value = string.Empty;
            // Each value is appended with CRLF in the dictionary's enumeration order, e.g. for
            // GET_STATUS with SID "x" the result is
            // "PROTOCOL=IPP\r\nVERSION=200\r\nMETHOD=GET_STATUS\r\nx\r\n".
            foreach (var item in toSend.myPosPropertyEnums)
            {
                value += item.Value + "\r\n";
            }
            // Code page 28591 is ISO-8859-1, which maps each character 0–255 to one byte, so the
            // two header characters from AddHeader become exactly two bytes.
            return System.Text.Encoding.GetEncoding(28591).GetBytes(AddHeader(value));
        }
        /// <summary>
        /// Prefixes the text with its length as two raw characters, high byte first. The count is
        /// the UTF-8 byte count of the body plus 2, so it includes the header itself: a 60-byte
        /// body gives 62 = 0x3E, then "00"+"3E" = "003E", and the header is char 0x00 followed by
        /// char 0x3E.
        /// </summary>
        private string AddHeader(string value)
        {
            var header = "";
            var counter = "00" + (System.Text.Encoding.UTF8.GetByteCount(value) + 2).ToString("X");
            // Keeping the last four hex digits pads short counts and drops digits above 0xFFFF: a
            // count of 0x10002 gives "0010002", which becomes "0002".
            counter = counter.Substring(counter.Length - 4);
            for (var i = 0; i < counter.Length; i += 2)
            {
                // Each two-digit hex pair is parsed as a byte and stored as the char with that
                // code.
                header += ((char)Convert.ToByte(counter.Substring(i, 2), 16)).ToString();
            }
            return header + value;
        }

        /// <summary>
        /// Like the other members below except Purchase(decimal), this throws
        /// NotImplementedException on every call.
        /// </summary>
        public byte[][] Authorization(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotImplementedException();
        }

        public byte[][] DoTransaction(decimal amount, string sessionId = "")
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
        /// Writes "AMOUNT=" plus the StringHelper.numStrFormat text of the amount into the PURCHASE
        /// template, then renders it with the SID stored by a prior GenericPinPadCommand(PURCHASE,
        /// sid). The amount stays in the template for later renders.
        /// </summary>
        public byte[][] Purchase(decimal amount)
        {
            MyPosReqCommandModels.Where(x => x.MyPosCommand == MyPosCommandEnum.PURCHASE).ToList().ForEach(s => s.myPosPropertyEnums[MyPosPropertyEnum.AMOUNT] = ("AMOUNT=" + Common.Helpers.StringHelper.numStrFormat(amount)));
            return new byte[][] { GenerateCommand(MyPosCommandEnum.PURCHASE) };
        }

        /// <summary>
        /// This tip overload throws; only the single-amount Purchase renders a message.
        /// </summary>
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
    }
}
