/*
 * Decodes the full set of transaction fields from a Datecs reply for the ITransaction interface,
 * on top of the result, amount and error handling in DatecsPinPadStructResponse. Each getter looks
 * up its tag in the inherited Data dictionary on first read, converts it to a number, string, enum
 * or date, and caches it in a private field. When a tag is absent or undefined it falls back to an
 * empty string, zero, Unknown or Manuel. The derived flags then combine these values: the void
 * type and both receipt flags hang on TransactionType, and CanBeVoided also needs an Approved
 * Result.
 */
using Common.Helpers;
using Common.Interfaces;
using Common.Resources;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;
using System;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents transaction response of DatecsF17 pin pad
    /// </summary>
    internal class DatecsPinPadTransactionResponse : DatecsPinPadStructResponse, ITransaction
    {
        /// <summary>
        /// Each field caches one getter's decoded value. Null means not yet read, and an absent tag
        /// stores a non-null default, so each lookup runs at most once per instance.
        /// </summary>
        private DatecsTransactionEnum? transactionType;
        private bool? signatureNeeded;
        private CardInterfaceEnum? cardInterface;
        private string paymentSystem;
        private string cardHolderName;
        private int? transactionNumber;
        private DateTime? transactionDateTime;
        private string referenceNumber;
        private string autorizationCode;
        private decimal? cashBack;
        private string terminalIdentification;
        private string cardNumber;
        private IMerchant merchant;

        /// <summary>
        /// Transaction merchant
        /// </summary>
        public IMerchant Merchant
        {
            get
            {
                if (merchant == null)
                {
                    // The merchant receives the whole Data dictionary and is built once, on first
                    // access.
                    merchant = new Merchant(Data);
                }

                return merchant;
            }
        }

        /// <summary>
        /// Gets terminal identification
        /// </summary>
        public string TerminalIdentification
        {
            get
            {
                if (terminalIdentification == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.TerminalID))
                    {
                        terminalIdentification = string.Empty;
                    }
                    else
                    {
                        // Taken as the tag's string with no trimming, unlike ReferenceNumber and
                        // AutorizationCode below, so any leading zeros stay.
                        terminalIdentification = Data[BoricaTransactionEnum.TerminalID].GetString();
                    }
                }

                return terminalIdentification;
            }
        }

        /// <summary>
        /// Gets masked card number
        /// </summary>
        public string CardNumber
        {
            get
            {
                if (cardNumber == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.MaskedPan))
                    {
                        cardNumber = string.Empty;
                    }
                    else
                    {
                        // The getter adds no masking of its own; the text is kept as the tag holds
                        // it.
                        cardNumber = Data[BoricaTransactionEnum.MaskedPan].GetString();
                    }
                }

                return cardNumber;
            }
        }

        /// <summary>
        /// Gets cash back value
        /// </summary>
        public decimal CashBack
        {
            get
            {
                if (!cashBack.HasValue)
                {
                    // A reply without a cash back tag reports 0, which cannot be told apart from a
                    // cash back of zero.
                    if (!Data.ContainsKey(BoricaTransactionEnum.CashBack))
                    {
                        cashBack = 0M;
                    }
                    else
                    {
                        var cashBackValue = (decimal)Data[BoricaTransactionEnum.CashBack].Convert();
                        // Minor units to major: a raw value of 500 gives 5.00.
                        cashBack = cashBackValue / 100;
                    }
                }

                return cashBack.Value;
            }
        }

        /// <summary>
        /// Gets type of transaction
        /// </summary>
        public DatecsTransactionEnum TransactionType
        {
            get
            {
                if (!transactionType.HasValue)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.TransactionType))
                    {
                        // With no type tag the type is Unknown, so IsFiscalReceiptRequired and
                        // IsReceiptRequired return false and VoidTransactionType returns Unknown.
                        transactionType = DatecsTransactionEnum.Unknown;
                    }
                    else
                    {
                        // The decoded value is cast to byte first, which in the default unchecked
                        // context keeps only the low eight bits, so 257 would be checked as 1.
                        var typeValue = (DatecsTransactionEnum)(byte)Data[BoricaTransactionEnum.TransactionType].Convert();
                        // Values that are not defined members become Unknown, which also makes
                        // VoidTransactionType Unknown and CanBeVoided false.
                        if (!System.Enum.IsDefined(typeof(DatecsTransactionEnum), typeValue))
                        {
                            transactionType = DatecsTransactionEnum.Unknown;
                        }
                        else
                        {
                            transactionType = typeValue;
                        }
                    }
                }

                return transactionType.Value;
            }
        }

        /// <summary>
        /// Yextual representation of transaction
        /// </summary>
        public string TransactionTypeName => EnumHelper<DatecsTransactionEnum>.GetName(TransactionType);

        /// <summary>
        /// Gets void transaction type
        /// </summary>
        public DatecsTransactionEnum VoidTransactionType
        {
            get
            {
                // The three purchase kinds are voided with VoidPurchase and an authorization with
                // VoidAuthorization. Any other type, including Unknown, has no void and gets
                // Unknown.
                if (TransactionType == DatecsTransactionEnum.Purchase ||
                    TransactionType == DatecsTransactionEnum.PurchaseCashBack ||
                    TransactionType == DatecsTransactionEnum.PurchaseCode)
                {
                    return DatecsTransactionEnum.VoidPurchase;
                }
                else if (TransactionType == DatecsTransactionEnum.Authorization)
                {
                    return DatecsTransactionEnum.VoidAuthorization;
                }

                return DatecsTransactionEnum.Unknown;
            }
        }

        /// <summary>
        /// Gets bool value which represents if true you have to collect signature from card holder
        /// </summary>
        public bool SignatureNeed
        {
            get
            {
                if (!signatureNeeded.HasValue)
                {
                    // No signature tag means no signature is asked for.
                    if (!Data.ContainsKey(BoricaTransactionEnum.Signature))
                    {
                        signatureNeeded = false;
                    }
                    else
                    {
                        var signatureValue = Data[BoricaTransactionEnum.Signature].Convert();
                        // Only a value of exactly 1 asks for a signature; 0, 2 or any other value
                        // reads as false.
                        signatureNeeded = signatureValue == 1;
                    }
                }

                return signatureNeeded.Value;
            }
        }

        /// <summary>
        /// Gets collect signature statement
        /// </summary>
        public string SignatureNeedText => SignatureNeed ?
            LocalizationService.GetValue("strSignatureNeed") :
            LocalizationService.GetValue("strSignatureDoNotNeed");

        /// <summary>
        /// Gets type of used card reader
        /// </summary>
        public CardInterfaceEnum CardInterface
        {
            get
            {
                if (!cardInterface.HasValue)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.CardInterface))
                    {
                        // An absent or undefined card interface falls back to Manuel, so
                        // CardInterfaceText always names a defined member.
                        cardInterface = CardInterfaceEnum.Manuel;
                    }
                    else
                    {
                        var cardInterfaceValue = (CardInterfaceEnum)Data[BoricaTransactionEnum.CardInterface].Convert();
                        if (!System.Enum.IsDefined(typeof(CardInterfaceEnum), cardInterfaceValue))
                        {
                            cardInterface = CardInterfaceEnum.Manuel;
                        }
                        else
                        {
                            cardInterface = cardInterfaceValue;
                        }
                    }
                }

                return cardInterface.Value;
            }
        }

        /// <summary>
        /// Textual representation of card interface
        /// </summary>
        public string CardInterfaceText => EnumHelper<CardInterfaceEnum>.GetName(CardInterface);

        /// <summary>
        /// Gets card payment system
        /// </summary>
        public string PaymentSystem
        {
            get
            {
                if (paymentSystem == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.PaymentSystem))
                    {
                        paymentSystem = string.Empty;
                    }
                    else
                    {
                        // Kept as the raw tag text, with no trimming and no mapping to a known
                        // name.
                        paymentSystem = Data[BoricaTransactionEnum.PaymentSystem].GetString();
                    }
                }

                return paymentSystem;
            }
        }

        /// <summary>
        /// Gets card holder name
        /// </summary>
        public string CardHolderName
        {
            get
            {
                if (cardHolderName == null)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.CardholderName))
                    {
                        cardHolderName = string.Empty;
                    }
                    else
                    {
                        // Read without trimming, so any leading or trailing spaces in the tag
                        // remain in the name.
                        cardHolderName = Data[BoricaTransactionEnum.CardholderName].GetString();
                    }
                }

                return cardHolderName;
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
                        transactionNumber = 0;
                    }
                    else
                    {
                        var transactionNumberValue = Data[BoricaTransactionEnum.TransactionNumber].Convert();
                        // Decoded the same way as in DatecsPinPadTransactionCompleteResponse: zero
                        // when the tag is absent, otherwise the decoded value cast to int.
                        transactionNumber = (int)transactionNumberValue;
                    }
                }

                return transactionNumber.Value;
            }
        }

        /// <summary>
        /// Gets transaction date and time
        /// </summary>
        public DateTime TransactionDateTime
        {
            get
            {
                if (!transactionDateTime.HasValue)
                {
                    // The date bytes hold the year offset from 2000, then the month, then the day.
                    // If Convert yields 24, 5 and 17, the date is 17 May 2024.
                    if (Data.ContainsKey(BoricaTransactionEnum.TransactionDate))
                    {
                        var bytes = Data[BoricaTransactionEnum.TransactionDate];
                        // A month of 0 or 13 or an impossible day makes the DateTime constructor
                        // throw ArgumentOutOfRangeException. Nothing is cached in that case, so
                        // the next read tries again.
                        transactionDateTime = new DateTime(2000 + Convert(bytes[0]),
                                                          Convert(bytes[1]),
                                                          Convert(bytes[2]));
                    }
                    else
                    {
                        // With no date tag the base is DateTime's default, midnight of 1 January
                        // in year 1, and any time tag is still added to it.
                        transactionDateTime = new DateTime();
                    }

                    // Time is added as offsets instead of being set, so bytes read as 14, 30 and 5
                    // give 14:30:05 on the date above. Values past 23 or 59 roll over into the
                    // next day or hour instead of failing.
                    if (Data.ContainsKey(BoricaTransactionEnum.TransactionTime))
                    {
                        var bytes = Data[BoricaTransactionEnum.TransactionTime];
                        transactionDateTime = transactionDateTime.Value
                                                                 .AddHours(Convert(bytes[0]))
                                                                 .AddMinutes(Convert(bytes[1]))
                                                                 .AddSeconds(Convert(bytes[2]));
                    }
                }

                return transactionDateTime.Value;
            }
        }

        /// <summary>
        /// Gets transaction reernece number from card holder bank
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
                        // Leading zeros are trimmed: "000045" becomes "45", and all zeros become
                        // an empty string, the same value an absent tag gives.
                        referenceNumber = Data[BoricaTransactionEnum.ReferenceNumber].GetString().TrimStart('0');
                    }
                }

                return referenceNumber;
            }
        }

        /// <summary>
        /// Gets transaction authorization number from card holder bank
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
                        // Trimmed the same way, so a code of "000000" reads as empty.
                        autorizationCode = Data[BoricaTransactionEnum.AutorizationCode].GetString().TrimStart('0');
                    }
                }

                return autorizationCode;
            }
        }

        /// <summary>
        /// Gets value if fiscal receipt is required
        /// </summary>
        public bool IsFiscalReceiptRequired
        {
            get
            {
                // Only the three purchase kinds need a fiscal receipt; authorizations, voids and
                // Unknown do not.
                switch (TransactionType)
                {
                    case DatecsTransactionEnum.Purchase:
                    case DatecsTransactionEnum.PurchaseCashBack:
                    case DatecsTransactionEnum.PurchaseCode:
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets bool value which represents if true receipt is required
        /// </summary>
        public bool IsReceiptRequired
        {
            get
            {
                // This set differs from IsFiscalReceiptRequired: PurchaseCode is left out, and
                // both Authorization and VoidAuthorization are included.
                switch (TransactionType)
                {
                    case DatecsTransactionEnum.Purchase:
                    case DatecsTransactionEnum.PurchaseCashBack:
                    case DatecsTransactionEnum.Authorization:
                    case DatecsTransactionEnum.VoidAuthorization:
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets bool value which shows if transtiona can be cancelled
        /// </summary>
        public bool CanBeVoided => Result == CommunicationResult.Approved && VoidTransactionType != DatecsTransactionEnum.Unknown;
    }
}
