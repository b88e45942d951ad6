/*
 * Exposes the bank identifiers and running number of a completed transaction. Each is read lazily
 * from the inherited Data dictionary and cached in a field, with an empty string or zero when the
 * tag is absent.
 */
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents complete transaction response of DatecsF17 pin pad
    /// </summary>
    internal class DatecsPinPadTransactionCompleteResponse : DatecsPinPadStructResponse
    {
        /// <summary>
        /// The string caches use null as not yet read. An absent tag stores string.Empty, which is
        /// non-null, so the lookup is not repeated.
        /// </summary>
        private string referenceNumber;
        private string autorizationCode;
        private int? transactionNumber;

        /// <summary>
        /// Gets complete transaction reernece number from card holder bank
        /// </summary>
        public string ReferenceNumber
        {
            get
            {
                if (referenceNumber == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.ReferenceNumber))
                    {
                        referenceNumber = string.Empty;
                    }
                    else
                    {
                        // Leading zeros are dropped: "000123456789" gives "123456789", and a field
                        // of all zeros gives an empty string, the same as an absent tag.
                        referenceNumber = Data[BoricaTransactionEnum.ReferenceNumber].GetString().TrimStart('0');
                    }
                }

                return referenceNumber;
            }
        }

        /// <summary>
        /// Gets complete transaction authorization number from card holder bank
        /// </summary>
        public string AutorizationCode
        {
            get
            {
                if (autorizationCode == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.AutorizationCode))
                    {
                        autorizationCode = string.Empty;
                    }
                    else
                    {
                        // Trimmed the same way as ReferenceNumber, so a code of "000000" reads as
                        // empty.
                        autorizationCode = Data[BoricaTransactionEnum.AutorizationCode].GetString().TrimStart('0');
                    }
                }

                return autorizationCode;
            }
        }

        /// <summary>
        /// Gets unique transaction number. Starts from 1.
        /// </summary>
        public int TransactionNumber
        {
            get
            {
                if (!transactionNumber.HasValue)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.TransactionNumber))
                    {
                        // Zero stands for an absent tag; otherwise the decoded value is cast to
                        // int as is.
                        transactionNumber = 0;
                    }
                    else
                    {
                        var transactionNumberValue = Data[BoricaTransactionEnum.TransactionNumber].Convert();
                        transactionNumber = (int)transactionNumberValue;
                    }
                }

                return transactionNumber.Value;
            }
        }
    }
}
