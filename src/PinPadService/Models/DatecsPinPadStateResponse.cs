using Common.Helpers;
using Common.Resources;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;
using System.Collections.Generic;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents state response of DatecsF17 pin pad
    /// </summary>
    internal class DatecsPinPadStateResponse : DatecsPinPadRangeResponse
    {
        /// <summary>
        /// Built on the first States read and reused afterwards, so later changes to the response
        /// data are not reflected.
        /// </summary>
        private List<string> states;

        /// <summary>
        /// Value shows if there is day is in progress and need to be closed
        /// </summary>
        public bool RequiredEndDay => (Data[1]?.Convert() ?? 0) != 0;

        /// <summary>
        /// Return state value
        /// </summary>
        public DatecsPinPadStateEnum State => (DatecsPinPadStateEnum)(Data[0]?.Convert() ?? 1);

        /// <summary>
        /// Returns textual representation of states
        /// </summary>
        public override string[] States
        {
            get
            {
                if (states == null)
                {
                    states = new List<string>();
                    if (InternalState != DatecsPinPadErrorEnum.NoError)
                    {
                        states.Add(EnumHelper<DatecsPinPadErrorEnum>.GetName(InternalState));
                    }

                    // The end-of-day text is skipped when the error is already EndDay, so the
                    // condition is not listed twice.
                    if (RequiredEndDay && InternalState != DatecsPinPadErrorEnum.EndDay)
                    {
                        states.Add(LocalizationService.GetValue("strEndDay"));
                    }

                    if (State == DatecsPinPadStateEnum.Reversal_R)
                    {
                        states.Add(EnumHelper<DatecsPinPadStateEnum>.GetName(State));
                    }
                }

                // ToArray hands out a new array on each call, so callers cannot change the cached
                // list.
                return states.ToArray();
            }
        }

        /// <summary>
        /// Get internal state of pin pad
        /// </summary>
        internal override DatecsPinPadErrorEnum InternalState
        {
            get
            {
                if (!internalState.HasValue)
                {
                    // The byte at index 2 of the raw response holds the error code.
                    internalState = (DatecsPinPadErrorEnum)(binaryResponse[2]);
                    // An undefined code, a Reversal_R state or a pending end of day all become
                    // GeneralError. For example, code 0 with a nonzero Data[1] still yields
                    // GeneralError.
                    if (!(System.Enum.IsDefined(typeof(DatecsPinPadErrorEnum), internalState) && State != DatecsPinPadStateEnum.Reversal_R) || RequiredEndDay)
                    {
                        internalState = DatecsPinPadErrorEnum.GeneralError;
                    }
                }

                return internalState.Value;
            }
        }

        /// <summary>
        /// Available ranges
        /// </summary>
        protected override int[] Ranges => new int[]
        {
            0, 1
        };
    }
}
