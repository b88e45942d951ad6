/*
 * Builds the byte frames sent to a Datecs pin pad for card transactions, status queries and
 * confirmations of network events. Each public method checks its arguments, encodes the
 * transaction fields as tag, length and data blocks, puts a one-byte transaction code in front,
 * and wraps the result in a frame. A frame is a three-byte header, a length, the command bytes,
 * the data and an XOR checksum. There are two frame kinds: pin-pad commands with 0x3D as the
 * second byte, and external-internet commands with 0x40. Codes are looked up in virtual tables
 * that are rebuilt on every read. No state is kept between calls, but date fields are read from
 * the local clock each time a frame is built.
 */
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PinPadService.BaseCommandsGenerators
{
    /// <summary>
    /// Each public method either throws or returns an array holding exactly one finished frame.
    /// </summary>
    class DatecsPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        /// <summary>
        /// Written between a field's tag and its length only when the field data is longer than 255
        /// bytes.
        /// </summary>
        protected const byte LongDataPrefix = 0x82;

        /// <summary>
        /// Second byte of every frame built by the pin-pad command builder; external-internet
        /// frames use 0x40 in this position instead.
        /// </summary>
        protected const byte BoricaComand = 0x3D;

        /// <summary>
        /// Second byte of external-internet frames, in place of the 0x3D used by pin-pad command
        /// frames.
        /// </summary>
        protected const byte ExternalInternetCommand = 0x40;

        /// <summary>
        /// Third byte of both frame kinds; always zero here.
        /// </summary>
        protected const byte BoricaReserved = 0x00;

        /// <summary>
        /// First byte of every frame built here; it is also covered by the XOR checksum.
        /// </summary>
        protected const byte BoricaPremable = 0x3E;

        /// <summary>
        /// Maps each transaction field to its one- or two-byte tag. A new dictionary is built on
        /// every read, so changing the returned instance has no lasting effect. A subclass can
        /// override this to change tags; a field missing from the table makes the tag builder throw
        /// NotSupportedException.
        /// </summary>
        protected virtual IDictionary<PinPadTransactionEnum, byte[]> PinPadTransactions
        {
            get
            {
                return new Dictionary<PinPadTransactionEnum, byte[]>
                {
                    {
                        PinPadTransactionEnum.TransactionDate,
                        new byte[] { 0x9A }
                    },

                    {
                        PinPadTransactionEnum.TransactionAmount,
                        new byte[] { 0x81 }
                    },

                    {
                        PinPadTransactionEnum.TransactionReference,
                        new byte[] { 0xDF, 0x01 }
                    },

                    {
                        PinPadTransactionEnum.TransactionAuthorizationCode,
                        new byte[] { 0xDF, 0x02 }
                    },

                    {
                        PinPadTransactionEnum.TransactionTip,
                        new byte[] { 0xDF, 0x63 }
                    },

                    {
                        PinPadTransactionEnum.TransactionCashBack,
                        new byte[] { 0x9F, 0x04 }
                    },

                        {
                        PinPadTransactionEnum.TransactionTime,
                        new byte[] { 0x9F, 0x21 }
                    }
                };
            }
        }

        /// <summary>
        /// Each transaction maps to a single byte holding its own enum value. The table therefore
        /// works as the list of allowed transaction types, which a subclass can shrink or re-code
        /// by overriding it.
        /// </summary>
        protected virtual IDictionary<DatecsTransactionEnum, byte[]> DatecsTransactions
        {
            get
            {
                return new Dictionary<DatecsTransactionEnum, byte[]>
                {
                    {
                        DatecsTransactionEnum.TestBankConnection,
                        new byte[] { (byte)DatecsTransactionEnum.TestBankConnection }
                    },

                    {
                        DatecsTransactionEnum.Purchase,
                        new byte[] { (byte)DatecsTransactionEnum.Purchase }
                    },

                    {
                        DatecsTransactionEnum.PurchaseCashBack,
                        new byte[] { (byte)DatecsTransactionEnum.PurchaseCashBack }
                    },

                    {
                        DatecsTransactionEnum.PurchaseCode,
                        new byte[] { (byte)DatecsTransactionEnum.PurchaseCode }
                    },

                    {
                        DatecsTransactionEnum.Authorization,
                        new byte[] { (byte)DatecsTransactionEnum.Authorization }
                    },

                    {
                        DatecsTransactionEnum.VoidPurchase,
                        new byte[] { (byte)DatecsTransactionEnum.VoidPurchase }
                    },

                    {
                        DatecsTransactionEnum.VoidAuthorization,
                        new byte[] { (byte)DatecsTransactionEnum.VoidAuthorization }
                    },

                    {
                        DatecsTransactionEnum.EndDay,
                        new byte[] { (byte)DatecsTransactionEnum.EndDay }
                    }
                };
            }
        }

        /// <summary>
        /// Ping maps to one zero byte (new byte[1]), not to its enum value; every other command
        /// maps to its own enum value. The whole array counts toward the frame length field.
        /// </summary>
        protected virtual IDictionary<DatecsPinPadCommandEnum, byte[]> PinPadCommands
        {
            get
            {
                return new Dictionary<DatecsPinPadCommandEnum, byte[]>
                {
                    {
                        DatecsPinPadCommandEnum.Ping,
                        new byte[1]
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionStart,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionStart }
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionInfo,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionInfo }
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionEnd,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionEnd }
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionInfoByEnumerate,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionInfoByEnumerate }
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionCount,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionCount }
                    },

                    {
                        DatecsPinPadCommandEnum.PinPadInfo,
                        new byte[] { (byte)DatecsPinPadCommandEnum.PinPadInfo }
                    },

                    {
                        DatecsPinPadCommandEnum.GetDate,
                        new byte[] { (byte)DatecsPinPadCommandEnum.GetDate }
                    },

                    {
                        DatecsPinPadCommandEnum.SetDate,
                        new byte[] { (byte)DatecsPinPadCommandEnum.SetDate }
                    },

                    {
                        DatecsPinPadCommandEnum.PinPadStatus,
                        new byte[] { (byte)DatecsPinPadCommandEnum.PinPadStatus }
                    },

                    {
                        DatecsPinPadCommandEnum.TransactionInfoByTransactionNumber,
                        new byte[] { (byte)DatecsPinPadCommandEnum.TransactionInfoByTransactionNumber }
                    },
                };
            }
        }

        /// <summary>
        /// Sends the TransactionCount command with no data, so the length field is 1 (just the
        /// command byte).
        /// </summary>
        public byte[][] TransactionCount()
        {
            return new byte[][]
            {
                this.GenerateCommand(DatecsPinPadCommandEnum.TransactionCount, null)
            };
        }

        /// <summary>
        /// Nests three layers: the date field, then the TestBankConnection code in front of it,
        /// then a TransactionStart frame around both. No amount is sent.
        /// </summary>
        public byte[][] TestBankConnection()
        {
            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.TestBankConnection,
                        this.InitializeDateTimeTransaction()))
            };
        }

        /// <summary>
        /// This generator does not build refund frames; any call throws NotSupportedException.
        /// </summary>
        public byte[][] Refound(decimal amount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Payload order is date field, then amount field, behind the Purchase code inside a
        /// TransactionStart frame.
        /// </summary>
        public byte[][] Purchase(decimal amount)
        {
            // Zero or negative amounts are rejected before the clock is read or any bytes are
            // built.
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.Purchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                    )
                )
            };
        }

        /// <summary>
        /// A void carries the original reference number and authorization code after the date and
        /// amount, in that order, behind the VoidPurchase code.
        /// </summary>
        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // Empty and whitespace-only strings are rejected with ArgumentNullException, the same
            // as null.
            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.VoidPurchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                    )
                )
            };
        }

        /// <summary>
        /// The tip is added into the amount field and also sent in its own field. For example,
        /// 10.00 with a 2.50 tip gives amount 12.50 and tip 2.50.
        /// </summary>
        public byte[][] Purchase(decimal amount, decimal tip)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            // A zero tip is rejected; a purchase without a tip goes through the single-argument
            // overload.
            if (tip <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.Purchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount + tip))
                        .Merge(this.InitializeTip(tip))
                    )
                )
            };
        }

        /// <summary>
        /// As in the tipped purchase, the amount field holds amount plus tip. The tip field comes
        /// last, after the authorization code.
        /// </summary>
        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (tip <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.VoidPurchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount + tip))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                        .Merge(this.InitializeTip(tip))
                    )
                )
            };
        }

        /// <summary>
        /// Cash back is not added to the amount; it goes in its own field. For example, 20.00 with
        /// 5.00 cash back gives amount 20.00 and cash back 5.00, behind the PurchaseCashBack code.
        /// </summary>
        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (cashBack <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.PurchaseCashBack,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                        .Merge(this.InitializeCashBack(cashBack))
                    )
                )
            };
        }

        /// <summary>
        /// The reversal uses the VoidPurchase transaction code. The cash back field sits between
        /// the amount and the reference number.
        /// </summary>
        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (cashBack <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.VoidPurchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                        .Merge(this.InitializeCashBack(cashBack))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                    )
                )
            };
        }

        /// <summary>
        /// Only the tip is folded into the amount. For example, 20.00 with 5.00 cash back and a
        /// 3.00 tip gives amount 23.00, cash back 5.00 and tip 3.00.
        /// </summary>
        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (cashBack <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (tip <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.PurchaseCashBack,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount + tip))
                        .Merge(this.InitializeCashBack(cashBack))
                        .Merge(this.InitializeTip(tip))
                    )
                )
            };
        }

        /// <summary>
        /// Uses the VoidPurchase code with fields in this order: date, amount plus tip, cash back,
        /// reference number, authorization code, tip.
        /// </summary>
        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (cashBack <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (tip <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.VoidPurchase,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount + tip))
                        .Merge(this.InitializeCashBack(cashBack))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                        .Merge(this.InitializeTip(tip))
                    )
                )
            };
        }

        /// <summary>
        /// An authorization carries only the date and amount, behind the Authorization code.
        /// </summary>
        public byte[][] Authorization(decimal amount)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.Authorization,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                    )
                )
            };
        }

        /// <summary>
        /// Same fields as a purchase void, behind the VoidAuthorization code, except that the
        /// reference number has its leading zeros removed first.
        /// </summary>
        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            // Only this method strips leading zeros from the reference, so "000123" is sent as
            // "123". An all-zero reference such as "000" passes the check above, becomes empty
            // here, and then its field is left out entirely because the reference helper returns
            // an empty array.
            referenceNumber = referenceNumber.TrimStart('0');

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.VoidAuthorization,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                    )
                )
            };
        }

        /// <summary>
        /// Same field layout as a purchase void, but sent behind the PurchaseCode transaction code.
        /// </summary>
        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode)
        {
            if (amount <= 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                throw new ArgumentNullException();
            }

            if (string.IsNullOrWhiteSpace(authorizationCode))
            {
                throw new ArgumentNullException();
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.PurchaseCode,
                        this.InitializeDateTimeTransaction()
                        .Merge(this.InitializeAmount(amount))
                        .Merge(this.InitializeReferenceNumber(referenceNumber))
                        .Merge(this.InitializeAuthorizationCode(authorizationCode))
                    )
                )
            };
        }

        /// <summary>
        /// End of day carries only the date field, behind the EndDay code.
        /// </summary>
        public byte[][] EndDay()
        {
            return new byte[][]
           {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionStart,
                    this.GenerateCommand(
                        DatecsTransactionEnum.EndDay,
                        this.InitializeDateTimeTransaction()
                    )
                )
           };
        }

        /// <summary>
        /// Wraps the caller's bytes unchanged in a ReceiveData external-internet frame. A null
        /// value becomes an empty payload in the frame builder, which gives a length field of 1.
        /// </summary>
        public byte[][] ReceiveData(byte[] data)
        {
            return new byte[][]
            {
               this.GenerateCommand(
                   DatecsExternalInternetCommandEnum.ReceiveData,
                   data
               )
           };
        }

        /// <summary>
        /// The payload is the Open sub-event byte followed by the encoded confirm flag, inside an
        /// EventConfirm external-internet frame.
        /// </summary>
        public byte[][] OpenConfirm(bool confirm = true)
        {
            return new byte[][]
            {
               this.GenerateCommand(
                   DatecsExternalInternetCommandEnum.EventConfirm,
                   this.GenerateCommand(
                       DatecsExternalInternetSubeventEnum.Open,
                       confirm
                   )
               )
           };
        }

        /// <summary>
        /// Identical to OpenConfirm except for the Close sub-event byte.
        /// </summary>
        public byte[][] CloseConfirm(bool confirm = true)
        {
            return new byte[][]
            {
               this.GenerateCommand(
                   DatecsExternalInternetCommandEnum.EventConfirm,
                   this.GenerateCommand(
                       DatecsExternalInternetSubeventEnum.Close,
                       confirm
                   )
               )
           };
        }

        /// <summary>
        /// Identical to OpenConfirm except for the Send sub-event byte.
        /// </summary>
        public byte[][] SendConfirm(bool confirm = true)
        {
            return new byte[][]
            {
               this.GenerateCommand(
                   DatecsExternalInternetCommandEnum.EventConfirm,
                   this.GenerateCommand(
                       DatecsExternalInternetSubeventEnum.Send,
                       confirm
                   )
               )
           };
        }

        /// <summary>
        /// The request body is the record-type mask followed by every BoricaTransactionEnum value.
        /// Enum.GetValues returns those values in ascending order, so they are appended in that
        /// order. The body is sent with the TransactionInfoByEnumerate command.
        /// </summary>
        public byte[][] Transaction(TransactionRecordEnum type)
        {
            ushort mask = (ushort)type;
            // The mask is encoded with Convert(false), the same form the frame builders use for
            // their length fields.
            byte[] data = mask.Convert(false);
            foreach (BoricaTransactionEnum item in Enum.GetValues(typeof(BoricaTransactionEnum)))
            {
                // Each identifier is widened to uint and encoded with Convert(true) before it is
                // appended.
                uint value = (uint)item;
                data = data.Merge(value.Convert(true));
            }

            return new byte[][]
            {
                this.GenerateCommand(
                    DatecsPinPadCommandEnum.TransactionInfoByEnumerate,
                    data)
            };
        }

        /// <summary>
        /// Sends the TransactionEnd command with no data.
        /// </summary>
        public byte[][] EndTransaction()
        {
            return new byte[][]
            {
                this.GenerateCommand(DatecsPinPadCommandEnum.TransactionEnd, null)
            };
        }

        /// <summary>
        /// The frame body is the single zero byte from the Ping entry in PinPadCommands, so the
        /// length field is 1.
        /// </summary>
        public byte[][] Ping()
        {
            return new byte[][]
            {
                this.GenerateCommand(DatecsPinPadCommandEnum.Ping, null)
            };
        }

        /// <summary>
        /// Sends the PinPadStatus command with no data.
        /// </summary>
        public byte[][] GetStatus()
        {
            return new byte[][]
            {
                this.GenerateCommand(DatecsPinPadCommandEnum.PinPadStatus, null)
            };
        }

        /// <summary>
        /// Sends the PinPadInfo command with no data.
        /// </summary>
        public byte[][] PinPadInfo()
        {
            return new byte[][]
            {
                this.GenerateCommand(DatecsPinPadCommandEnum.PinPadInfo, null)
            };
        }

        #region protected methods
        /// <summary>
        /// Only the calendar date is sent, because DateTime.Now.Date zeroes the time of day. The
        /// local clock is read on each call, so two frames built either side of midnight carry
        /// different dates.
        /// </summary>
        protected byte[] InitializeDateTimeTransaction()
        {
            return this.GenerateCommand(
                    PinPadTransactionEnum.TransactionDate,
                    DateTime.Now.Date.Convert());
        }

        /// <summary>
        /// A zero amount returns an empty array, so merging it leaves the amount field out. Any
        /// other value, including a negative one, is encoded.
        /// </summary>
        protected byte[] InitializeAmount(decimal amount)
        {
            if (amount == 0)
            {
                return new byte[0];
            }

            return this.GenerateCommand(
                     PinPadTransactionEnum.TransactionAmount,
                     amount.Convert());
        }

        /// <summary>
        /// A null, empty or whitespace reference yields no bytes, so no reference field is written.
        /// </summary>
        protected byte[] InitializeReferenceNumber(string referenceNumber)
        {
            if (string.IsNullOrWhiteSpace(referenceNumber))
            {
                return new byte[0];
            }

            return this.GenerateCommand(
                PinPadTransactionEnum.TransactionReference,
                referenceNumber.Convert());
        }

        /// <summary>
        /// A null, empty or whitespace code yields no bytes, so no authorization field is written.
        /// </summary>
        protected byte[] InitializeAuthorizationCode(string code)
        {
            if (string.IsNullOrWhiteSpace(code))
            {
                return new byte[0];
            }

            return this.GenerateCommand(
                PinPadTransactionEnum.TransactionAuthorizationCode,
                code.Convert());
        }

        /// <summary>
        /// A zero cash back yields no bytes, so the field is left out.
        /// </summary>
        protected byte[] InitializeCashBack(decimal cashBack)
        {
            if (cashBack == 0)
            {
                return new byte[0];
            }

            return this.GenerateCommand(
                    PinPadTransactionEnum.TransactionCashBack,
                    cashBack.Convert());
        }

        /// <summary>
        /// A zero tip yields no bytes, so the field is left out.
        /// </summary>
        protected byte[] InitializeTip(decimal tip)
        {
            if (tip == 0)
            {
                return new byte[0];
            }

            return this.GenerateCommand(
                PinPadTransactionEnum.TransactionTip,
                tip.Convert());
        }

        /// <summary>
        /// Builds one field: its tag bytes, the 0x82 prefix for long data, the length encoded with
        /// Convert(true), then the data. The tag must be in PinPadTransactions, and data must not
        /// be null because its Length is read.
        /// </summary>
        protected byte[] GenerateCommand(PinPadTransactionEnum pinPadCommand, byte[] data)
        {
            if (!this.PinPadTransactions.ContainsKey(pinPadCommand))
            {
                throw new NotSupportedException(pinPadCommand.ToString());
            }

            byte[] command = this.PinPadTransactions[pinPadCommand];

            // Lengths above 65535 cannot fit the ushort length and are rejected with
            // ArgumentException.
            if (data.Length > ushort.MaxValue)
            {
                throw new ArgumentException(nameof(data));
            }

            ushort length = (ushort)data.Length;
            List<byte> list = new List<byte>(command);
            // For example, 300 bytes of data gives tag, 0x82, the encoded 300, then the data; 10
            // bytes gives tag, the encoded 10, then the data.
            if (length > byte.MaxValue)
            {
                list.Add(LongDataPrefix);
            }

            list.AddRange(length.Convert(true));
            list.AddRange(data);

            return list.ToArray();
        }

        /// <summary>
        /// Puts the one-byte transaction code in front of the already-built fields. For example,
        /// Purchase gives its code, then the date field, then the amount field.
        /// </summary>
        protected byte[] GenerateCommand(DatecsTransactionEnum transaction, byte[] data)
        {
            if (!this.DatecsTransactions.ContainsKey(transaction))
            {
                throw new NotSupportedException(transaction.ToString());
            }

            return this.DatecsTransactions[transaction].Merge(data);
        }

        /// <summary>
        /// Builds a sub-event payload: the sub-event byte, the encoded confirm flag, and any extra
        /// data, which is appended only when it is non-empty. IsDefined rejects numbers cast to the
        /// enum that match no named member.
        /// </summary>
        protected byte[] GenerateCommand(DatecsExternalInternetSubeventEnum command, bool confirm, byte[] data = null)
        {
            if (!Enum.IsDefined(typeof(DatecsExternalInternetSubeventEnum), command))
            {
                throw new NotSupportedException(command.ToString());
            }

            List<byte> list = new List<byte>()
            {
                (byte)command
            };
            list.AddRange(confirm.Convert());

            if (data != null && data.Length > 0)
            {
                list.AddRange(data);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Builds a pin-pad command frame: preamble, 0x3D, 0x00, length, command bytes, data, then
        /// the XOR checksum.
        /// </summary>
        protected byte[] GenerateCommand(DatecsPinPadCommandEnum command, byte[] data = null)
        {
            if (!this.PinPadCommands.ContainsKey(command))
            {
                throw new NotSupportedException(command.ToString());
            }

            // Null data is treated as empty, which lets the no-data commands pass null.
            if (data == null)
            {
                data = new byte[0];
            }

            List<byte> list = new List<byte>() { BoricaPremable, BoricaComand, BoricaReserved };

            // The length counts the command bytes plus the data, not the header or the checksum.
            // For example, TransactionStart around a 20-byte payload gives 21.
            ushort length = (ushort)data.Length;
            length += (ushort)this.PinPadCommands[command].Length;
            list.AddRange(length.Convert(false));

            list.AddRange(this.PinPadCommands[command]);
            list.AddRange(data);

            // The checksum is the XOR of every byte before it, including the preamble, so XOR-ing
            // the whole frame including the checksum gives 0. The header alone contributes 0x3E ^
            // 0x3D ^ 0x00 = 0x03.
            byte sum = 0;
            for (int i = 0; i < list.Count; i++)
            {
                sum ^= list[i];
            }

            list.Add(sum);

            return list.ToArray();
        }

        /// <summary>
        /// Builds an external-internet frame: preamble, 0x40, 0x00, length, a one-byte command,
        /// data, then the XOR checksum.
        /// </summary>
        protected byte[] GenerateCommand(DatecsExternalInternetCommandEnum command, byte[] data = null)
        {
            if (!Enum.IsDefined(typeof(DatecsExternalInternetCommandEnum), command))
            {
                throw new NotSupportedException(command.ToString());
            }

            if (data == null)
            {
                data = new byte[0];
            }

            List<byte> list = new List<byte>
            {
                BoricaPremable,
                ExternalInternetCommand,
                BoricaReserved
            };

            ushort length = (ushort)data.Length;
            // Adds one for the command byte, so 10 bytes of received data gives a length of 11.
            length++;
            list.AddRange(length.Convert(false));

            list.Add((byte)command);
            list.AddRange(data);

            // Same XOR checksum as pin-pad frames; here the header contributes 0x3E ^ 0x40 ^ 0x00
            // = 0x7E.
            byte sum = 0;
            for (int i = 0; i < list.Count; i++)
            {
                sum ^= list[i];
            }

            list.Add(sum);

            return list.ToArray();
        }
        #endregion

        /// <summary>
        /// This generator does not build these frames; calling this throws NotSupportedException.
        /// </summary>
        public byte[][] DoTransaction(decimal amount)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This overload also throws NotSupportedException and builds nothing.
        /// </summary>
        public byte[][] DoTransaction(decimal amount, string sessionId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Generic commands are not built here; any call throws NotSupportedException.
        /// </summary>
        public byte[][] GenericPinPadCommand<Command, Value>(Command comand, Value value)
        {
            throw new NotSupportedException();
        }

    }
}
