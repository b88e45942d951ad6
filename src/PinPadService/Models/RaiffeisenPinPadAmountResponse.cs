/*
 * Turns a parsed pin pad response into transaction details. The amount, authorization code,
 * terminal ID and card number prefix are each read lazily from the tagged Data fields and cached.
 * An absent field gives zero or an empty string. Result and IsFiscalReceiptRequired come from the
 * base class's success check and from the transaction type in the header.
 */
namespace PinPadService.Models
{
    using System;
    using System.Text;
    using Common;
    using Common.Helpers;
    using Common.Interfaces;
    using Enums;
    using Interfaces;
    using PinPadService.Raiffeisen.Extentions;

    internal class RaiffeisenPinPadAmountResponse : RaiffeisenPinPadResponse, IBaseTransaction
    {
        private decimal? amount;
        public decimal Amount
        {
            get
            {
                if (!amount.HasValue)
                {
                    if (Data.ContainsKey(RaiffeisenPinPadDataEnum.Amount))
                    {
                        // The amount field is divided by 100 after Convert, so a value of 4999
                        // becomes 49.99.
                        amount = (decimal)Data[RaiffeisenPinPadDataEnum.Amount].Convert() / 100;
                    }
                    else
                    {
                        amount = decimal.Zero;
                    }
                }


                return amount.Value;
            }
        }
        private string autorizationCode;
        public string AutorizationCode
        {
            get
            {
                // Unlike the amount, caching here tests IsNullOrEmpty, so when the field is
                // missing or decodes to an empty string, the dictionary is checked again on each
                // read.
                if (string.IsNullOrEmpty(autorizationCode))
                {
                    if (Data.ContainsKey(RaiffeisenPinPadDataEnum.AuthorizationCode))
                    {
                        autorizationCode = Data[RaiffeisenPinPadDataEnum.AuthorizationCode].GetString();
                    }
                    else
                    {
                        autorizationCode = string.Empty;
                    }
                }
                return autorizationCode;
            }
        }
        private string terminalIdentification;
        public string TerminalIdentification
        {
            get
            {
                if (string.IsNullOrEmpty(terminalIdentification))
                {
                    if (Data.ContainsKey(RaiffeisenPinPadDataEnum.TerminlalID))
                    {
                        terminalIdentification = Data[RaiffeisenPinPadDataEnum.TerminlalID].GetString();
                    }
                    else
                    {
                        terminalIdentification = string.Empty;
                    }
                }
                return terminalIdentification;
            }
        }

        private string prefixCardNumber;
        public string PrefixCardNumber
        {
            get
            {
                if (string.IsNullOrEmpty(prefixCardNumber))
                {
                    if (Data.ContainsKey(RaiffeisenPinPadDataEnum.PanStart))
                    {

                        prefixCardNumber = Data[RaiffeisenPinPadDataEnum.PanStart].GetString();
                    }
                    else
                    {
                        prefixCardNumber = string.Empty;
                    }
                }
                return prefixCardNumber;
            }
        }

        /// <summary>
        /// Any response that fails IsSucceed, whether through a bad checksum or a non-approved
        /// error code, maps to CommunicationResult.Error; the property is virtual and can be
        /// overridden.
        /// </summary>
        public virtual CommunicationResult Result => IsSucceed ? CommunicationResult.Approved : CommunicationResult.Error;

        public bool IsFiscalReceiptRequired
        {
            get
            {
                // Only cancellation, credit card and duplicate cancellation commands ask for a
                // fiscal receipt; every other transaction type, including values the enum does not
                // name, falls through to false.
                switch (TransactionType)
                {
                    case RaiffeisenPinPadCommandEnum.TransactionCancelation:
                    case RaiffeisenPinPadCommandEnum.TransactionCreditCard:
                    case RaiffeisenPinPadCommandEnum.TransactionDuplicatCancelation:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Both values are fixed: this response never asks for a separate receipt and never allows
        /// voiding.
        /// </summary>
        public bool IsReceiptRequired => false;

        public bool CanBeVoided => false;
    }
}
