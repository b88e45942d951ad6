using PinPadService.Dsk.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents amount response of DSK pin pad
    /// </summary>
    internal class DskPinPadAmountResponse : DskPinPadResponse, IBaseTransaction
    {
        private decimal? amount;
        private string autorizationCode;
        private string terminalIdentification;
        private string prefixCardNumber;

        /// <summary>
        /// Gets amount value of the transaction
        /// </summary>
        public decimal Amount
        {
            get
            {
                if (!amount.HasValue)
                {
                    if (Data.ContainsKey(DskPinPadDataEnum.Amount))
                    {
                        // The value is scaled like the cash back: a raw 1999 becomes 19.99.
                        // Casting first keeps the fraction, and a missing tag gives zero.
                        amount = (decimal)Data[DskPinPadDataEnum.Amount].Convert() / 100;
                    }
                    else
                    {
                        amount = decimal.Zero;
                    }
                }

                return amount.Value;
            }
        }

        /// <summary>
        /// Gets autorization code of the transaction
        /// </summary>
        public string AutorizationCode
        {
            get
            {
                // Emptiness, not null, triggers the lookup. A missing or empty code is therefore
                // looked up again on every read instead of being cached.
                if (string.IsNullOrEmpty(autorizationCode))
                {
                    if (Data.ContainsKey(DskPinPadDataEnum.AuthorizationCode))
                    {
                        autorizationCode = Data[DskPinPadDataEnum.AuthorizationCode].GetString();
                    }
                    else
                    {
                        autorizationCode = string.Empty;
                    }
                }

                return autorizationCode;
            }
        }

        /// <summary>
        /// Gets terminal identification of the transaction
        /// </summary>
        public string TerminalIdentification
        {
            get
            {
                // Like the authorization code, an empty terminal id is re-read from Data each
                // time.
                if (string.IsNullOrEmpty(terminalIdentification))
                {
                    if (Data.ContainsKey(DskPinPadDataEnum.TerminlalID))
                    {
                        terminalIdentification = Data[DskPinPadDataEnum.TerminlalID].GetString();
                    }
                    else
                    {
                        terminalIdentification = string.Empty;
                    }
                }

                return terminalIdentification;
            }
        }

        /// <summary>
        /// Gets prefix card number of the transaction
        /// </summary>
        public string PrefixCardNumber
        {
            get
            {
                // Like the authorization code, an empty prefix is re-read from Data each time.
                if (string.IsNullOrEmpty(prefixCardNumber))
                {
                    if (Data.ContainsKey(DskPinPadDataEnum.PanStart))
                    {
                        prefixCardNumber = Data[DskPinPadDataEnum.PanStart].GetString();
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
        /// Gets communication result of the transaction
        /// </summary>
        public virtual CommunicationResult Result => IsSucceed ? CommunicationResult.Approved : CommunicationResult.Error;

        /// <summary>
        /// Gets value if fiscal receipt is required
        /// </summary>
        public bool IsFiscalReceiptRequired
        {
            get
            {
                // Authorization and Purchase commands need a fiscal receipt; every other command
                // does not.
                switch (TransactionType)
                {
                    case DskPinPadCommandEnum.Authorization:
                    case DskPinPadCommandEnum.Purchase:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets value if transaction receipt is required for printing
        /// </summary>
        public bool IsReceiptRequired => false;

        /// <summary>
        /// Gets value if transaction can be void
        /// </summary>
        public bool CanBeVoided => false;
    }
}
