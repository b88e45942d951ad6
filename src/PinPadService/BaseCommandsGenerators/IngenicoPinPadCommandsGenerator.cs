/*
 * Builds Ingenico pin pad request frames as byte arrays for sale, refund, settlement, status and
 * last-transaction printing. A payload builder first copies the tag definitions of one message
 * type into TagListRequest. It then nests GenerateCommand(int, ...) calls so that each tag's
 * identifier, length and formatted value is merged onto the bytes produced by the call inside it.
 * The header overload of GenerateCommand then prefixes the payload length, Version and a two-byte
 * command code. TagListRequest and the message number counter are instance state shared by every
 * build.
 */
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using PinPadService.Enums.Ingenico;
using PinPadService.Interfaces;
using PinPadService.Models.Ingenico;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PinPadService.BaseCommandsGenerators
{
    internal class IngenicoPinPadCommandsGenerator : IPinPadCommandsGenerator
    {



        /// <summary>
        /// Protocol version written after the length field of every frame built by the header
        /// overload of GenerateCommand.
        /// </summary>
        protected readonly byte[] Version = new byte[] { 00, 02 };

        /// <summary>
        /// Tag definitions of the message being built. Each builder replaces this list before any
        /// GenerateCommand(int, ...) call, which reads it by position. Two builds running at once
        /// on one instance would overwrite each other's list.
        /// </summary>
        protected IList<TLVTagsModelRequest> TagListRequest;

        protected int messageNumberTag = 9;

        /// <summary>
        /// Each read advances the counter. From the initial 9, the first read returns 10 and reads
        /// then climb to 99. The read after 99 resets to 9 and returns 10 again, so the value
        /// always has two digits and fits the two-character tag 0.
        /// </summary>
        protected int MessageNumberTag
        {
            get
            {
                if (messageNumberTag == 99) messageNumberTag = 9;
                return ++messageNumberTag;
            }
        }

        /// <summary>
        /// A new list is built on every access. Order matters: after filtering by message type, the
        /// transaction entries become indices 0 to 3 and the settlement entries become indices 0
        /// and 1, which are the indices the builders pass to GenerateCommand.
        /// </summary>
        protected virtual List<TLVTagsModelRequest> RequestTagsModels
        {
            get
            {
                List<TLVTagsModelRequest> RequestModels = new List<TLVTagsModelRequest>();

                //request transaction
                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoTransactionRequest,
                    TagValue = new byte[] { 0x00, 0x00, 0x02, 0x00 },
                    TagLength = 2,
                    TagFormat = 1,

                });

                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoTransactionRequest,
                    TagValue = new byte[] { 0x01, 0x00, 0x02, 0x00 },
                    TagLength = 12,
                    TagFormat = 1,
                });

                // Transaction index 2 is twelve characters wide like index 1, and the builders put
                // the same amount in both.
                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoTransactionRequest,
                    TagValue = new byte[] { 0x05, 0x00, 0x02, 0x00 },
                    TagLength = 12,
                    TagFormat = 1,
                });

                // Transaction index 3 is a single character, and the builders put the transaction
                // type code here.
                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoTransactionRequest,
                    TagValue = new byte[] { 0x09, 0x00, 0x02, 0x00 },
                    TagLength = 1,
                    TagFormat = 1,
                });


                //request settlment
                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoSettlementRequest,
                    TagValue = new byte[] { 0x00, 0x00, 0x02, 0x00 },
                    TagLength = 2,
                    TagFormat = 1,
                }
                );

                // Settlement index 1 uses format 3, so its value is sent as ASCII text once any 0x
                // prefix is removed.
                RequestModels.Add(new TLVTagsModelRequest
                {
                    TypeMessage = (int)MessageTypeEnum.DoSettlementRequest,
                    TagValue = new byte[] { 0x9D, 0x00, 0x02, 0x00 },
                    TagLength = 1,
                    TagFormat = 3,
                }
                );

                return RequestModels;
            }
        }

        /// <summary>
        /// A new dictionary is created on each access. Each value is the two-byte command code that
        /// GenerateCommand writes after Version.
        /// </summary>
        protected virtual IDictionary<IngenicoPinPadCommanEnum, byte[]> PinPadCommands => new Dictionary<IngenicoPinPadCommanEnum, byte[]>()
        {
            {IngenicoPinPadCommanEnum.GetPEDState,new byte[] { 0x00, 0x1C } },
            {IngenicoPinPadCommanEnum.TransactionStart,new byte[] { 0x00, 0x02 } },
            {IngenicoPinPadCommanEnum.GetLastTransactionData,new byte[] {00,05 } },
            {IngenicoPinPadCommanEnum.PrintLastTxnData,new byte[]{00,66} },
            {IngenicoPinPadCommanEnum.DoSettlement,new byte[]{00,08} }
        };


        #region Work



        /// <summary>
        /// Builds one refund frame. Evaluation runs from the innermost call outward: tag 3 (the
        /// type) is built first with no data, and each outer call merges its own tag onto the bytes
        /// it receives. TransactionStart then wraps the whole payload in the header. With 12.5, the
        /// "F2" text is "12.50", which tags 1 and 2 both carry as the ASCII digits "000000001250".
        /// </summary>
        public byte[][] Refound(decimal amount)
        {
            // Zero and negative amounts are rejected before TagListRequest or the message number
            // is touched.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }


            // This has to come before the nested calls, because GenerateCommand(int, ...) indexes
            // TagListRequest.
            TagListRequest = RequestTagsModels.FindAll(x => x.TypeMessage == (int)MessageTypeEnum.DoTransactionRequest);

            return new byte[1][] { GenerateCommand(IngenicoPinPadCommanEnum.TransactionStart, (GenerateCommand(0, MessageNumberTag.ToString(),
                                                                                                            (GenerateCommand(1, amount.ToString("F2", CultureInfo.InvariantCulture),
                                                                                                            (GenerateCommand(2, amount.ToString("F2", CultureInfo.InvariantCulture),
                                                                                                            GenerateCommand(3, ((int)TransactionTypeEnum.Refund).ToString())))))))) };
        }



        /// <summary>
        /// Builds one sale frame with the same tag layout and amount encoding as Refound; only the
        /// Sale type code in tag 3 differs.
        /// </summary>
        public byte[][] DoTransaction(decimal amount, string sessionId = "")
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }


            TagListRequest = RequestTagsModels.FindAll(x => x.TypeMessage == (int)MessageTypeEnum.DoTransactionRequest);

            return new byte[1][] { GenerateCommand(IngenicoPinPadCommanEnum.TransactionStart, (GenerateCommand(0, MessageNumberTag.ToString(),
                                                                                                            (GenerateCommand(1, amount.ToString("F2", CultureInfo.InvariantCulture),
                                                                                                            (GenerateCommand(2, amount.ToString("F2", CultureInfo.InvariantCulture),
                                                                                                            GenerateCommand(3, ((int)TransactionTypeEnum.Sale).ToString())))))))) };

        }



        public byte[][] EndDay()
        {
            TagListRequest = RequestTagsModels.FindAll(x => x.TypeMessage == (int)MessageTypeEnum.DoSettlementRequest);
            // Tag 1 receives "0x01", which format 3 reduces to "1" and sends as the single ASCII
            // byte 0x31. Tag 0 carries the message number, and DoSettlement wraps the result in
            // the header.
            return new byte[1][] { GenerateCommand(IngenicoPinPadCommanEnum.DoSettlement,
                                                          GenerateCommand(0,MessageNumberTag.ToString(),
                                                                          GenerateCommand(1,"0x01"))) };
        }


        /// <summary>
        /// Merges onto data the selected tag's four-byte identifier, its length and its value as
        /// formatted by GenerateCommandValue. If no builder has set TagListRequest, this throws
        /// NullReferenceException. An index past the end of the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected byte[] GenerateCommand(int index, string value, byte[] data = null)
        {
            data = data
                       .Merge(TagListRequest[index].TagValue)
                       .Merge(BitConverter.GetBytes(TagListRequest[index].TagLength))
                       .Merge(GenerateCommandValue(TagListRequest[index].TagFormat,
                                                    TagListRequest[index].TagLength,
                                                    value));
            return data;
        }
        #endregion

        #region Purchase
        /// <summary>
        /// Only formats 1 and 3 produce bytes. Formats 0, 2, 4, 5 and any other code return an
        /// empty array.
        /// </summary>
        protected byte[] GenerateCommandValue(byte FormatConventions, int LengthValue, string Value)
        {
            byte[] valueBytes = new byte[] { };
            switch (FormatConventions)
            {
                case 0x00:
                    break;
                case 0x01:
                    // Format 1 reads the text as digits with two implied decimals. "12.50" loses
                    // its point and becomes "1250", while text without a point gains "00", so
                    // message number "10" becomes "1000".
                    if (!Value.Contains("."))
                        Value += "00";
                    else
                        Value = Value.Replace(".", "");
                    // Left-pads with zeros up to the field width; with width 12, "1250" becomes
                    // "000000001250".
                    while (Value.Length < LengthValue)
                        Value = 0 + Value;

                    // Copies only the first LengthValue characters, so longer text keeps its
                    // leftmost part. For example, "1000" with width 2 is sent as "10", and a
                    // one-digit type such as "1" becomes "100" and is sent as "1".
                    for (int index = 0; index < LengthValue; index++)
                        valueBytes = valueBytes.Merge(Encoding.ASCII.GetBytes(Value[index].ToString()));

                    return valueBytes;

                case 0x02:
                    break;
                case 0x03:

                    // Removes a hex-style prefix: "0x01" loses "0x0" and leaves "1", while "0x1F"
                    // loses only "0x" and leaves "1F".
                    if (Value.Contains("0x"))
                    {
                        Value = Value.Replace("0x0", "").Replace("0x", "");
                    }
                    return Encoding.ASCII.GetBytes(Value);

                case 0x04:
                    break;
                case 0x05:
                    break;

                default:
                    break;
            }



            return valueBytes;
        }
        #endregion

        #region UnsupportedCommands


        public byte[][] Transaction(TransactionRecordEnum type)
        {
            // Returns the header-only PrintLastTxnData frame, whose bytes are the same for every
            // type value.
            return new byte[][] { GenerateCommand(IngenicoPinPadCommanEnum.PrintLastTxnData) };
        }

        /// <summary>
        /// Returns a header-only frame of eight bytes: four zero length bytes, then Version, then
        /// the PrintLastTxnData code.
        /// </summary>
        public byte[][] PrintLastTxnData(TransactionRecordEnum type)
        {
            return new byte[][] { GenerateCommand(IngenicoPinPadCommanEnum.PrintLastTxnData) };
        }

        public byte[][] GetStatus()
        {
            // Returns the header-only GetPEDState frame, with the same eight-byte layout.
            return new byte[][] { GenerateCommand(IngenicoPinPadCommanEnum.GetPEDState) };
        }

        /// <summary>
        /// From here through VoidPurchaseWithCashBack, and in the Initialize helpers below, the
        /// operation has no Ingenico frame and throws NotSupportedException.
        /// </summary>
        public byte[][] Authorization(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] CloseConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] EndTransaction()
        {
            throw new NotSupportedException();
        }

        public byte[][] GenericPinPadCommand<Command, Value>(Command command, Value value)
        {
            throw new NotSupportedException();
        }

        public byte[][] OpenConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] PinPadInfo()
        {
            throw new NotSupportedException();
        }

        public byte[][] Ping()
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount)
        {
            throw new NotSupportedException();
        }

        public byte[][] Purchase(decimal amount, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            throw new NotSupportedException();
        }

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            throw new NotSupportedException();
        }

        public byte[][] ReceiveData(byte[] data)
        {
            throw new NotSupportedException();
        }

        public byte[][] SendConfirm(bool confirm = true)
        {
            throw new NotSupportedException();
        }

        public byte[][] TestBankConnection()
        {
            throw new NotSupportedException();
        }

        public byte[][] TransactionCount()
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode)
        {
            throw new NotSupportedException();
        }

        protected byte[] InitializeDateTimeTransaction()
        {
            throw new NotSupportedException();
        }

        protected byte[] InitializeAuthorizationCode(string code)
        {
            throw new NotSupportedException();
        }

        protected byte[] InitializeCashBack(decimal cashBack)
        {
            throw new NotSupportedException();
        }

        protected byte[] InitializeTip(decimal tip)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a frame of one command byte, then the bytes that confirm.Convert() yields, then
        /// data when it is non-empty. The IsDefined check rejects integers cast to the enum that
        /// match no named member.
        /// </summary>
        protected byte[] GenerateCommand(DatecsExternalInternetSubeventEnum command, bool confirm, byte[] data = null)
        {
            if (!Enum.IsDefined(typeof(DatecsExternalInternetSubeventEnum), command))
            {
                throw new NotSupportedException(command.ToString());
            }

            var result = new List<byte> { (byte)command };
            result.AddRange(confirm.Convert());

            if (data != null && data.Length > 0)
            {
                result.AddRange(data);
            }

            return result.ToArray();
        }






        /// <summary>
        /// Throws NotSupportedException for a command with no entry in PinPadCommands. Otherwise it
        /// prefixes the payload with its length, Version and the command code.
        /// </summary>
        protected byte[] GenerateCommand(IngenicoPinPadCommanEnum command, byte[] data = null)
        {
            if (!PinPadCommands.ContainsKey(command))
            {
                throw new NotSupportedException(command.ToString());
            }

            if (data == null)
            {
                // The four zero bytes form a zero length field, the same bytes
                // BitConverter.GetBytes(0) gives. A header-only frame is therefore 00 00 00 00,
                // then 00 02, then the command code.
                data = new byte[4];
                data = data.Merge(Version).Merge(PinPadCommands[command]);
                return data;
            }
            else
            {
                // The length is data.Length as a four-byte int in the machine's byte order, and it
                // counts only the payload, not the eight header bytes. An empty non-null array
                // also ends up here and yields the same header as null.
                return BitConverter.GetBytes(data.Length)
                                  .Merge(Version)
                                  .Merge(PinPadCommands[command])
                                  .Merge(data);
            }
        }


        #endregion
    }
}
