/*
 * Exposes a Kaspi Status as an IBaseTransaction. The status flags are fixed constants, so the
 * wrapped data is not checked. Every other value is read from ResultStatus on each access, so
 * Initialize must run first.
 */
using Common.Interfaces;
using Common;
using PinPadService.Enums;
using PinPadService.Interfaces;
using PinPadService.Models.KaspiPOS;
using System;


namespace PinPadService.Models.KaspiPOS
{
    internal partial class KaspiPOSTransactionResponce : KaspiPOSResponce, IBaseTransaction
    {
        public CommunicationResult Result => CommunicationResult.Approved;

        public bool IsFiscalReceiptRequired => true;

        public bool IsReceiptRequired => true;

        public bool CanBeVoided => true;

        public bool IsSucceed => true;

        /// <summary>
        /// A new merchant is built on each read from the terminal id, two empty slots, address,
        /// city and store name.
        /// </summary>
        public IMerchant Merchant => new MerchantStringResult(ResultStatus.chequeInfo.terminalld,
               "",
               "",
               "",
               ResultStatus.chequeInfo.address,
               ResultStatus.chequeInfo.city,
               ResultStatus.chequeInfo.storeName);                
                
        public string CardNumber => ResultStatus.chequeInfo.cardMask;

        public string CardInterfaceText => "";

        public string SignatureNeedText => "";

        public string PaymentSystem => ResultStatus.chequeInfo.icc;

        /// <summary>
        /// Returns the card mask, the same value as CardNumber.
        /// </summary>
        public string CardHolderName => ResultStatus.chequeInfo.cardMask;

        /// <summary>
        /// A null transactionld gives 0, and non-numeric text throws FormatException.
        /// </summary>
        public int TransactionNumber => Convert.ToInt32(ResultStatus.transactionld);

        /// <summary>
        /// Parsed with the current culture; a null date gives DateTime.MinValue.
        /// </summary>
        public DateTime TransactionDateTime => Convert.ToDateTime(ResultStatus.chequeInfo.date);

        /// <summary>
        /// Hides the inherited int field and widens it to decimal.
        /// </summary>
        public new decimal Amount => base.Amount;

        public decimal CashBack => decimal.Zero;

        public string TerminalIdentification => ResultStatus.chequeInfo.terminalld;

        public string TransactionTypeName => ResultStatus.chequeInfo.status;

        public string ReferenceNumber => ResultStatus.chequeInfo.rrn;

        public string AutorizationCode => ResultStatus.chequeInfo.authorizationCode;

    }
}
