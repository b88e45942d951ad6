/*
 * Builds the byte frames sent to a PIN pad for a purchase, a purchase with cash back and a ping.
 * Each of these methods gets a header from GenerateHeader, which joins the version, the request
 * byte, a two-byte command ID from PinPadCommands, the ignore-error code and the next sequence
 * number. It then appends fields, each led by FS and a one-byte tag from PinPadData, and passes
 * the body to GenerateCommand, which adds STX, ETX and an XOR check byte. The sequence counter is
 * per-instance state shared by all three commands, so frames are numbered in the order they are
 * built. Every other public method throws NotSupportedException or NotImplementedException.
 */
using PinPadService.Dsk.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;

namespace PinPadService.BaseCommandsGenerators
{
    /// <summary>
    /// Not declared public, so only this assembly can create it. The tables, Seq and seq are
    /// protected or virtual, so a derived generator can change command IDs, tags or numbering while
    /// keeping the framing methods.
    /// </summary>
    class DskPinPadCommandsGenerator : IPinPadCommandsGenerator
    {
        #region Constants

        /// <summary>
        /// STX opens and ETX closes every frame from GenerateCommand; the check byte covers ETX but
        /// not STX.
        /// </summary>
        protected const byte STX = 0x02;// Start Text 
        protected const byte ETX = 0x03;// End Text 
        /// <summary>
        /// FS goes before each tagged field, including the first one after the header, and never
        /// after the last field.
        /// </summary>
        protected const byte FS = 0x1C;// Field Separator

        protected const byte Request = 0x30;

        protected const byte Separator = 0x20;


        #endregion

        #region Properties

        ///<summary>
        /// POS Version (3 digits) 
        ///</summary>        
        protected readonly byte[] Version = { 0x31, 0x30, 0x31 };
        ///<summary>
        ///Ignore After Error code = 1 (Abort) and 2 (Decline) (3 digits) 
        ///</summary>
        protected readonly byte[] IgnoreError = { 0x39, 0x39, 0x39 };

        ///<summary>
        /// Seq Seq is iterated automatically by the POSLink call. Do not count this field. (3 digits) 
        ///</summary>
        protected virtual string Seq
        {
            // Advances the counter before formatting it, so the first read gives "001". From 998 a
            // read gives "999", and the next read wraps to 1 and gives "001"; "000" is never
            // produced. Because every read moves the counter, a frame must read it only once, as
            // GenerateHeader does.
            get
            {
                if (seq == 999)
                    seq = 1;
                else
                    seq++;

                return seq.ToString("000");
            }
        }

        /// <summary>
        /// Counter behind Seq, shared by every command this instance builds; starting at 0 makes
        /// the first frame number 001.
        /// </summary>
        protected int seq = 0;


        /// <summary>
        /// Pin Pad commands collection
        /// </summary>
        protected virtual IDictionary<DskPinPadCommandEnum, byte[]> PinPadCommands => new Dictionary<DskPinPadCommandEnum, byte[]>
        {
            {DskPinPadCommandEnum.HandShake, new byte[] { 0x30, 0x30 } }, // Handshake or Ping
            {DskPinPadCommandEnum.Hold, new byte[] { 0x30, 0x31 } }, // “ID”  HOLD
            {DskPinPadCommandEnum.Purchase, new byte[] { 0x31, 0x30 } }, // “ID”  PURCHASE
            {DskPinPadCommandEnum.PurchaseCashBack, new byte[] { 0x31, 0x31 } }, // “ID”  PURCHASE WITH CASH BACK 
            {DskPinPadCommandEnum.VoidLast, new byte[] { 0x32, 0x30 } },  // “ID”  VOID LAST SALE
            {DskPinPadCommandEnum.GetLoyaltyID ,new byte[] { 0x33, 0x30 }}
        };

        /// <summary>
        /// Pin Pad data collection
        /// </summary>
        protected virtual IDictionary<DskPinPadDataEnum, byte[]> PinPadData => new Dictionary<DskPinPadDataEnum, byte[]>
        {
            {DskPinPadDataEnum.Amount, new byte[] { 0x42 } }, // B
            {DskPinPadDataEnum.AuthorizationCode, new byte[] {0x46 } },// F
            {DskPinPadDataEnum.CurrencyCode, new byte[]{0x54 } },// T
            {DskPinPadDataEnum.HoldTime, new byte[] {0x4B } },// K
            {DskPinPadDataEnum.LoyaltyID, new byte[] { 0x4C } },// L
            {DskPinPadDataEnum.PanStart, new byte[] { 0x71 } }, // q
            {DskPinPadDataEnum.SecondaryAmount, new byte[] { 0x43 } }, // C
            {DskPinPadDataEnum.SystemID, new byte[] { 0x4D } },// M
            {DskPinPadDataEnum.TerminlalID, new byte[] { 0x51 } }, // Q
        };
        #endregion

        #region Commands

        ///<summary>
        ///End of day amounts before end day
        ///</summary>
        public byte[][] EndDay() => throw new NotSupportedException();

        /// <summary>
        /// This generator has no receive or confirm frames; these calls throw before any sequence
        /// number is used.
        /// </summary>
        public byte[][] ReceiveData(byte[] data)
            => throw new NotSupportedException();
        public byte[][] OpenConfirm(bool confirm = true) 
            => throw new NotSupportedException();

        public byte[][] CloseConfirm(bool confirm = true) 
            => throw new NotSupportedException();

        public byte[][] SendConfirm(bool confirm = true) 
            => throw new NotSupportedException();

        public byte[][] Refound(decimal amount) 
            => throw new NotSupportedException();

        /// <summary>
        /// Returns an array holding exactly one frame: the header with the purchase command ID,
        /// then FS, tag B, the converted amount, FS, tag T and the fixed CurrencyCode.
        /// </summary>
        public byte[][] Purchase(decimal amount)
        {
            // Checked before GenerateHeader runs, so a zero or negative amount throws
            // ArgumentOutOfRangeException without using up a sequence number.
            if (amount <= decimal.Zero)
                throw new ArgumentOutOfRangeException();

            return new byte[1][] {
                GenerateCommand(
                    GenerateHeader(DskPinPadCommandEnum.Purchase)
                      .Merge(FS)
                      .Merge(GeneratatePrefixData(DskPinPadDataEnum.Amount))
                      .Merge(amount.Convert()) // Amount “B” Up to 13+1 digits (separator) in cents, includes tips amount. 
                      .Merge(FS)
                      .Merge(GeneratatePrefixData(DskPinPadDataEnum.CurrencyCode))
                      .Merge(CurrencyCode))
            };
        }

        /// <summary>
        /// Same layout as Purchase with one extra field: the cash-back value under tag C, placed
        /// between the amount and the currency code.
        /// </summary>
        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack)
        {
            if (amount <= decimal.Zero)
                throw new ArgumentOutOfRangeException();

            // Both values must be above zero, and both checks run before the header is built, so a
            // rejected call leaves the counter unchanged.
            if (cashBack <= decimal.Zero)
                throw new ArgumentOutOfRangeException();

            return new byte[1][] {
              GenerateCommand(
                  GenerateHeader(DskPinPadCommandEnum.PurchaseCashBack)
                    .Merge(FS)
                    .Merge(GeneratatePrefixData(DskPinPadDataEnum.Amount))
                    .Merge(amount.Convert())
                     .Merge(FS)
                     .Merge(GeneratatePrefixData(DskPinPadDataEnum.SecondaryAmount))
                     .Merge(cashBack.Convert())
                     .Merge(FS)
                     .Merge(GeneratatePrefixData(DskPinPadDataEnum.CurrencyCode))
                     .Merge(CurrencyCode))
          };
        }

        public byte[][] TransactionCount() 
            => throw new NotSupportedException();

        public byte[][] TestBankConnection() 
            => throw new NotSupportedException();

        public byte[][] VoidPurchase(decimal amount, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] Purchase(decimal amount, decimal tip) 
            => throw new NotSupportedException();

        public byte[][] VoidPurchase(decimal amount, decimal tip, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] PurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip) 
            => throw new NotSupportedException();

        public byte[][] VoidPurchaseWithCashBack(decimal amount, decimal cashBack, decimal tip, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] Authorization(decimal amount) 
            => throw new NotSupportedException();

        public byte[][] VoidAuthorization(decimal amount, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] PurchaseCode(decimal amount, string referenceNumber, string authorizationCode) 
            => throw new NotSupportedException();

        public byte[][] Transaction(TransactionRecordEnum type) 
            => throw new NotSupportedException();

        public byte[][] EndTransaction() 
            => throw new NotSupportedException();

        /// <summary>
        /// Handshake frame whose only field is the fixed SystemID under tag M; it still advances
        /// the sequence counter like any other command.
        /// </summary>
        public byte[][] Ping()
            => new byte[1][] {
                GenerateCommand(
                    GenerateHeader(DskPinPadCommandEnum.HandShake)
                     .Merge(FS)
                     .Merge(GeneratatePrefixData(DskPinPadDataEnum.SystemID))
                     .Merge(SystemID)
                )
            };

        public byte[][] GetStatus() 
            => throw new NotSupportedException();

        public byte[][] PinPadInfo()
            => throw new NotSupportedException();
        #endregion

        #region Data

        ///<summary>
        /// Constant data
        ///</summary>
        protected readonly byte[] SystemID = { 0x35, 0x30, 0x36, 0x39, 0x36, 0x33, 0x30, 0x36 };// 50696306

        ///<summary>
        /// Constant data
        ///</summary>
        protected readonly byte[] CurrencyCode = { 0x39, 0x37, 0x35 };// 975

        #endregion

        /// <summary>
        /// Frames a body as STX, data, ETX, then one check byte that XORs every byte after STX up
        /// to and including ETX. For data { 0x30 } the list is 02 30 03, the check is 0x30 ^ 0x03 =
        /// 0x33, and the result is 02 30 03 33. Empty data gives 02 03 03.
        /// </summary>
        protected byte[] GenerateCommand(byte[] data)
        {
            var result = new List<byte> { STX };
            result.AddRange(data);
            result.Add(ETX);

            byte lcr = 0x00;
            for (int i = 1; i < result.Count; i++)
                lcr ^= result[i];

            result.Add(lcr);

            return result.ToArray();
        }

        /// <summary>
        /// Looks the command up first, so an ID missing from PinPadCommands throws
        /// NotSupportedException with the enum name before Seq is read, and no number is consumed.
        /// PinPadCommands builds a new dictionary on each access, so the check and the lookup each
        /// get their own copy.
        /// </summary>
        protected byte[] GenerateHeader(DskPinPadCommandEnum command)
        {
            if (!PinPadCommands.ContainsKey(command))
                throw new NotSupportedException(command.ToString());

            return Version
                .Merge(Request)
                .Merge(PinPadCommands[command])
                .Merge(IgnoreError)
                .Merge(Seq.Convert());
        }
        /// <summary>
        /// Returns the one-byte tag for a field, or throws NotSupportedException naming the type if
        /// the table lacks it. The array comes from a freshly built dictionary, so a caller that
        /// changes it does not affect later lookups.
        /// </summary>
        protected byte[] GeneratatePrefixData(DskPinPadDataEnum dataType)
        {
            if (!PinPadData.ContainsKey(dataType))
                throw new NotSupportedException(dataType.ToString());

            return PinPadData[dataType];
        }




        public byte[][] DoTransaction(decimal amount)
        {
            throw new NotImplementedException();
        }

        public byte[][] DoTransaction(decimal amount, string sessionId)
        {
            throw new NotImplementedException();
        }

        public byte[][] GenericPinPadCommand<Command, Value>(Command comand, Value value)
        {
            throw new NotImplementedException();
        }


    }
}
