/*
 * Settable transaction result. Until changed, a new instance reports success, requires both
 * receipts and can be voided. Result, PaymentSystem, ReferenceNumber, TerminalIdentification,
 * AutorizationCode and States start null or default, and Amount and TransactionNumber start at
 * zero.
 */
using Common.Interfaces;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System;

namespace PinPadService.Models.Inpas
{
    internal class InpasDualConnectroTransactionResponce : IBaseTransaction
    {
        public CommunicationResult Result { get; set; }

        public bool IsFiscalReceiptRequired { get; set; } = true;

        public bool IsReceiptRequired { get; set; } = true;

        public bool CanBeVoided { get; set; } = true;

        public bool IsSucceed { get; set; } = true;

        /// <summary>
        /// The default merchant is built from seven empty strings, so it is never null unless set.
        /// </summary>
        public IMerchant Merchant { get; set; } = new MerchantStringResult("", "","","","","","");

        public string CardNumber { get; set; } = "";

        public string CardInterfaceText { get; set; } = "";

        public string SignatureNeedText { get; set; } = "";

        public string PaymentSystem { get; set; }

        public string CardHolderName { get; set; } = "";

        public string ReferenceNumber { get; set; }

        public int TransactionNumber { get; set; }
        public string AutorizationCode { get; set; }
        public decimal Amount { get; set; }   
        public DateTime TransactionDateTime { get; set; }   
        public string TerminalIdentification { get; set; }
        public string TransactionTypeName { get; set; } = "";

        /// <summary>
        /// The backing field starts at zero.
        /// </summary>
        private decimal cashBack = new decimal();
        public decimal CashBack { get => cashBack; set => cashBack = value; }
        public string[] States { get;  set ; }
    }
}
