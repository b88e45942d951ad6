/*
 * Reads the tagged fields of a structured pin pad reply. Initialize runs the base setup, then
 * splits BinaryData into a dictionary keyed by BoricaTransactionEnum, and every getter looks its
 * field up there. Each getter decodes its value once, on first read, and caches it in a nullable
 * field. It falls back to a fixed default when the tag is absent or the value is not a defined
 * enum member. States and IsSucceed extend the base results with the transaction error, and
 * derived classes read Data directly for their own fields.
 */
using Common.Helpers;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using System.Collections.Generic;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents structedred response of DatecsF17 pin pad
    /// </summary>
    internal class DatecsPinPadStructResponse : DatecsPinPadResponse
    {
        /// <summary>
        /// Nullable caches where null means not yet decoded, so a default such as 0, Declined or
        /// NoError is stored once and not recomputed.
        /// </summary>
        private decimal? amount;
        private CommunicationResult? result;
        private DatecsPinPadErrorEnum? internalTransactionState;
        private List<string> states;

        /// <summary>
        /// Sets or gets data
        /// </summary>
        protected IDictionary<BoricaTransactionEnum, byte[]> Data { get; private set; }

        /// <summary>
        /// Gets result of the transaction
        /// </summary>
        public override CommunicationResult Result
        {
            get
            {
                if (!result.HasValue)
                {
                    // A reply with no result tag is treated as declined instead of failing on the
                    // lookup.
                    if (!Data.ContainsKey(BoricaTransactionEnum.TransactionResult))
                    {
                        result = CommunicationResult.Declined;
                    }
                    else
                    {
                        var resultValue = (CommunicationResult)(Data[BoricaTransactionEnum.TransactionResult]).Convert();
                        // A value that is not a defined CommunicationResult member also becomes
                        // Declined, so callers only ever see known members.
                        if (!System.Enum.IsDefined(typeof(CommunicationResult), resultValue))
                        {
                            result = CommunicationResult.Declined;
                        }
                        else
                        {
                            result = resultValue;
                        }
                    }
                }

                return result.Value;
            }
        }

        /// <summary>
        /// Gets amount of the transaction
        /// </summary>
        public decimal Amount
        {
            get
            {
                if (!amount.HasValue)
                {
                    if (!Data.ContainsKey(BoricaTransactionEnum.Amount))
                    {
                        amount = 0M;
                    }
                    else
                    {
                        var amountValue = (decimal)Data[BoricaTransactionEnum.Amount].Convert();
                        // The field holds minor units: a raw value of 1250 gives 12.50.
                        amount = amountValue / 100;
                    }
                }

                return amount.Value;
            }
        }

        /// <summary>
        /// Gets transaction error
        /// </summary>
        internal DatecsPinPadErrorEnum InternalTransactionState
        {
            get
            {
                if (!internalTransactionState.HasValue)
                {
                    // No error tag means no error, so IsSucceed then rests on base.IsSucceed
                    // alone.
                    if (!Data.ContainsKey(BoricaTransactionEnum.TransactionError))
                    {
                        internalTransactionState = DatecsPinPadErrorEnum.NoError;
                    }
                    else
                    {
                        var errorValue = (DatecsPinPadErrorEnum)Data[BoricaTransactionEnum.TransactionError].Convert();
                        // Undefined error codes are read as NoError, so they neither add a state
                        // text nor fail IsSucceed.
                        if (!System.Enum.IsDefined(typeof(DatecsPinPadErrorEnum), errorValue))
                        {
                            internalTransactionState = DatecsPinPadErrorEnum.NoError;
                        }
                        else
                        {
                            internalTransactionState = errorValue;
                        }
                    }
                }

                return internalTransactionState.Value;
            }
        }

        /// <summary>
        /// Gets collection of state descriptions
        /// </summary>
        public override string[] States
        {
            get
            {
                if (states == null)
                {
                    // The base state texts come first and the transaction error name is appended
                    // after them. The list is built once, and ToArray hands out a new array on
                    // each read.
                    states = new List<string>(base.States);
                    if (InternalTransactionState != DatecsPinPadErrorEnum.NoError)
                    {
                        states.Add(EnumHelper<DatecsPinPadErrorEnum>.GetName(InternalTransactionState));
                    }
                }

                return states.ToArray();
            }
        }

        /// <summary>
        /// Validates transaction
        /// </summary>
        public override bool IsSucceed => base.IsSucceed && InternalTransactionState == DatecsPinPadErrorEnum.NoError;

        protected override void Initialize(byte[] response)
        {
            base.Initialize(response);
            // Data stays null until this runs, so reading any getter before Initialize throws on
            // its ContainsKey call.
            Data = BinaryData.Split();
        }
    }
}
