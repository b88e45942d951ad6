/*
 * Builds a myPOS transaction result from a property dictionary. The constructor stores the
 * dictionary and immediately copies values from it into settable properties. The result is marked
 * approved, successful and needing receipts, but not voidable. Values not present in the
 * dictionary are filled with empty text, zero or null.
 */
using Common.Interfaces;
using PinPadService.Enums;
using PinPadService.Enums.MyPos;
using PinPadService.Interfaces;
using PinPadService.Models.MyPos;
using System;
using System.Collections.Generic;

namespace PinPadService.Models.MyPos
{
    internal class MyPosTransactionResponce : IBaseTransaction
    {
        private Dictionary<MyPosPropertyEnum, string> _PurchaseProperty { get; set; }
        public CommunicationResult Result { get; set; }

        public bool IsFiscalReceiptRequired { get; set; }

        public bool IsReceiptRequired { get; set; }

        public bool CanBeVoided { get; set; }

        public bool IsSucceed { get; set; }

        public IMerchant Merchant { get; set; }

        public string CardNumber { get; set; }
        
        public string CardInterfaceText { get; set; }

        public string SignatureNeedText { get; set; }

        public string PaymentSystem { get; set; }

        public string CardHolderName { get; set; }

        public int TransactionNumber { get; set; }

        
        public DateTime TransactionDateTime { get; set; }

        public decimal Amount { get; set; }

        public decimal CashBack { get; set; }

        public string TerminalIdentification { get; set; }

        public string TransactionTypeName { get; set; }

        public string ReferenceNumber { get; set; }

        public string AutorizationCode { get; set; }

        public string[] States { get; set; }

        /// <summary>
        /// The dictionary must hold every key read in InitProperty. A missing key throws
        /// KeyNotFoundException, and a null dictionary throws NullReferenceException.
        /// </summary>
        public MyPosTransactionResponce(Dictionary<MyPosPropertyEnum, string> PurchaseProperty)
        {
            _PurchaseProperty = PurchaseProperty;
            InitProperty();
        }
        private void InitProperty()
        {
            Result = CommunicationResult.Approved;
            // Merchant arguments are the merchant id, two empty slots, the logo, both address
            // lines, and then the name.
            Merchant = new MerchantStringResult(_PurchaseProperty[MyPosPropertyEnum.MERCHANT_ID],
                "",
                "",
                _PurchaseProperty[MyPosPropertyEnum.CONFIG_LOGO],
                _PurchaseProperty[MyPosPropertyEnum.MERCHANT_AL1],
                _PurchaseProperty[MyPosPropertyEnum.MERCHANT_AL2],
                _PurchaseProperty[MyPosPropertyEnum.MERCHANT_NAME]);
            IsFiscalReceiptRequired = true;
            IsReceiptRequired = true;
            CanBeVoided = false;
            IsSucceed = true;
            CardNumber = _PurchaseProperty[MyPosPropertyEnum.PAN_MASKED];
            CardInterfaceText = "";
            SignatureNeedText = "";
            PaymentSystem = _PurchaseProperty[MyPosPropertyEnum.AID_NAME];
            CardHolderName ="";
            // Set to 0 because the dictionary supplies no transaction number.
            TransactionNumber = 0;
            // Date and time are joined with a space and parsed with the current culture; an
            // unparsable result throws FormatException.
            TransactionDateTime = Convert.ToDateTime( _PurchaseProperty[MyPosPropertyEnum.TX_DATE_LOCAL] + " " + _PurchaseProperty[MyPosPropertyEnum.TX_TIME_LOCAL]);
            // The invariant culture makes "12.50" parse as 12.50 even where the local decimal
            // separator is a comma.
            Amount = Convert.ToDecimal( _PurchaseProperty[MyPosPropertyEnum.AMOUNT], System.Globalization.CultureInfo.InvariantCulture);
            CashBack = decimal.Zero;
            TerminalIdentification = _PurchaseProperty[MyPosPropertyEnum.TERMINAL_ID];
            TransactionTypeName = _PurchaseProperty[MyPosPropertyEnum.METHOD];
            ReferenceNumber = _PurchaseProperty[MyPosPropertyEnum.RRN];
            AutorizationCode = _PurchaseProperty[MyPosPropertyEnum.AUTH_CODE];
            // States is left null, not an empty array, so callers must check for null.
            States = null;
        }

    }
}
