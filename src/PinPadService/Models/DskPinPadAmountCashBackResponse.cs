using PinPadService.Dsk.Extentions;
using PinPadService.Enums;
using PinPadService.Interfaces;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents amount cash back response of DSK pin pad
    /// </summary>
    internal class DskPinPadAmountCashBackResponse : DskPinPadAmountResponse
    {
        private decimal? cashBask;

        /// <summary>
        /// Gets cash back value of the transaction
        /// </summary>
        public decimal CashBack
        {
            get
            {
                if (!cashBask.HasValue)
                {
                    if (Data.ContainsKey(DskPinPadDataEnum.SecondaryAmount))
                    {
                        // The cast to decimal happens before dividing by 100, so a raw 250 becomes
                        // 2.50. A missing tag gives zero.
                        cashBask = (decimal)Data[DskPinPadDataEnum.SecondaryAmount].Convert() / 100;
                    }
                    else
                    {
                        cashBask = decimal.Zero;
                    }
                }

                return cashBask.Value;
            }
        }
    }
}
