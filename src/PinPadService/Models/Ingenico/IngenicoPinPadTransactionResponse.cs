/*
 * Ingenico transaction result built on the parsed tag dictionary. The status tag holds ASCII
 * decimal text, which is converted to TAG_EFT_TRANSACTION_STATUS_ENUM. Success means
 * TransactionComplete, and the receipt, void and Result properties all follow from that single
 * check.
 */
using System;
using PinPadService.Enums;
using PinPadService.Enums.Ingenico;
using Common.Helpers;
using PinPadService.Interfaces;
using PinPadService.Models.Ingenico;
using Common.Interfaces;

namespace PinPadService.Models.Ingenico
{
    internal partial class IngenicoPinPadTransactionResponse : IngenicoPinPadResponse, IBaseTransaction
    {
        protected bool DCC;

        protected TAG_EFT_TRANSACTION_STATUS_ENUM? transactionStateState;
        private int? messageNumberResponse;

        /// <summary>
        /// Re-read on every access. A missing tag gives Notprocessed, and non-numeric text makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        internal virtual TAG_EFT_TRANSACTION_STATUS_ENUM TransactionState
        {
            get
            {
                if (Data.ContainsKey(IngenicoTagResponseEnum.TAG_EFT_TRANSACTION_STATUS))
                {
                    int status =  Convert.ToInt32(System.Text.Encoding.ASCII.GetString(Data[IngenicoTagResponseEnum.TAG_EFT_TRANSACTION_STATUS]));
                    transactionStateState = (TAG_EFT_TRANSACTION_STATUS_ENUM)status;
                }
                else
                {
                    transactionStateState = TAG_EFT_TRANSACTION_STATUS_ENUM.Notprocessed;
                }
                return transactionStateState.Value;
            }
        }

        public bool IsSucceed => TransactionState == TAG_EFT_TRANSACTION_STATUS_ENUM.TransactionComplete;

        public bool IsFiscalReceiptRequired => IsSucceed;

        public bool IsReceiptRequired => IsSucceed;

        public bool CanBeVoided => IsSucceed;

        /// <summary>
        /// Declared virtual rather than override, so it hides the base States; a reference typed as
        /// IngenicoPinPadResponse still gets the base empty array. A completed transaction yields
        /// no states, and anything else yields the status name.
        /// </summary>
        public virtual string[] States
        {
            get
            {
                if (TransactionState == TAG_EFT_TRANSACTION_STATUS_ENUM.TransactionComplete)
                {
                    return new string[] { };
                }
                return new string[] { EnumHelper<TAG_EFT_TRANSACTION_STATUS_ENUM>.GetName(TransactionState) };
            }
        }

        /// <summary>
        /// Parsed once and cached. A missing tag gives 0, and the cached value never changes after
        /// the first read.
        /// </summary>
        public int MessageNumberResponse
        {
            get
            {
                if (!messageNumberResponse.HasValue)
                {
                    if (!Data.ContainsKey(IngenicoTagResponseEnum.TAG_EFT_MESSAGE_NUMBER))
                    {
                        messageNumberResponse = 0;
                    }
                    else
                    {
                        messageNumberResponse = Convert.ToInt32(System.Text.Encoding.ASCII.GetString(Data[IngenicoTagResponseEnum.TAG_EFT_MESSAGE_NUMBER]));
                    }
                }

                return messageNumberResponse.Value;
            }
        }

        public CommunicationResult Result => IsSucceed ? CommunicationResult.Approved : CommunicationResult.Error;
    }
}
