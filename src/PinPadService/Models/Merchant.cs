/*
 * Exposes merchant details read from a dictionary of byte arrays keyed by BoricaTransactionEnum
 * tags. Every property works the same way. On first read it looks up its own tag and turns the
 * bytes into a string with GetString, or uses an empty string when the tag is absent. It then
 * keeps that result in a backing field. Later reads return the stored value without touching the
 * dictionary again, so changes made to the dictionary after a property was read are not seen.
 */
namespace PinPadService.Models
{
    using System.Collections.Generic;

    using Common.Interfaces;

    using PinPadService.Datecs.Extentions;
    using PinPadService.Enums;

    internal class Merchant : IMerchant
    {
        /// <summary>
        /// The dictionary is kept as given and must not be null: every getter calls ContainsKey on
        /// it, and nothing here checks it.
        /// </summary>
        internal Merchant(IDictionary<BoricaTransactionEnum, byte[]> data)
        {
            this.Data = data;
        }

        protected IDictionary<BoricaTransactionEnum, byte[]> Data { get; private set; }

        /// <summary>
        /// Null means not yet read; after the first read it holds either the decoded text or an
        /// empty string, so a missing tag is also looked up only once.
        /// </summary>
        private string merchantIdentification;

        public string MerchantIdentification
        {
            get
            {
                if (merchantIdentification == null)
                {
                    // A missing tag is not an error: the property reports an empty string instead
                    // of letting the indexer throw KeyNotFoundException.
                    if (!Data.ContainsKey(BoricaTransactionEnum.TerminalMerchantID))
                    {
                        merchantIdentification = string.Empty;
                    }
                    else
                    {
                        merchantIdentification = Data[BoricaTransactionEnum.TerminalMerchantID].GetString();
                    }
                }

                return this.merchantIdentification;
            }
        }

        /// <summary>
        /// Same lazy pattern as merchantIdentification, keyed on MerchantPhone.
        /// </summary>
        private string merchantPhone;

        public string MerchantPhone
        {
            get
            {
                if (merchantPhone == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantPhone))
                    {
                        merchantPhone = string.Empty;
                    }
                    else
                    {
                        merchantPhone = Data[BoricaTransactionEnum.MerchantPhone].GetString();
                    }
                }

                return this.merchantPhone;
            }
        }

        private string merchantPostCode;

        public string MerchantPostCode
        {
            get
            {
                if (merchantPostCode == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantPostCode))
                    {
                        merchantPostCode = string.Empty;
                    }
                    else
                    {
                        merchantPostCode = Data[BoricaTransactionEnum.MerchantPostCode].GetString();
                    }
                }

                return this.merchantPostCode;
            }
        }

        private string merchantTitle;

        public string MerchantTitle
        {
            get
            {
                if (merchantTitle == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantTitle))
                    {
                        merchantTitle = string.Empty;
                    }
                    else
                    {
                        merchantTitle = Data[BoricaTransactionEnum.MerchantTitle].GetString();
                    }
                }

                return this.merchantTitle;
            }
        }

        private string merchantAddress;

        public string MerchantAddress
        {
            get
            {
                if (merchantAddress == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantAddress))
                    {
                        merchantAddress = string.Empty;
                    }
                    else
                    {
                        merchantAddress = Data[BoricaTransactionEnum.MerchantAddress].GetString();
                    }
                }

                return this.merchantAddress;
            }
        }

        private string merchantCity;

        /// <summary>
        /// Like the others, MerchantCity returns an empty string rather than null when the tag is
        /// absent, so callers can print it without a null check.
        /// </summary>
        public string MerchantCity
        {
            get
            {
                if (this.merchantCity == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantCity))
                    {
                        merchantCity = string.Empty;
                    }
                    else
                    {
                        merchantCity = Data[BoricaTransactionEnum.MerchantCity].GetString();
                    }
                }

                return this.merchantCity;
            }
        }

        private string merchantName;

        /// <summary>
        /// Last of the lazily cached fields; a new merchant property would need its own backing
        /// field, its own tag and the same null check to behave the same way.
        /// </summary>
        public string MerchantName
        {
            get
            {
                if (merchantName == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MerchantName))
                    {
                        merchantName = string.Empty;
                    }
                    else
                    {
                        merchantName = Data[BoricaTransactionEnum.MerchantName].GetString();
                    }
                }

                return this.merchantName;
            }
        }
    }
}
