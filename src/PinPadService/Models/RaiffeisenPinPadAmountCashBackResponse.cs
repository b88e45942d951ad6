/*
 * Adds a cash back amount to the amount response, read from the SecondaryAmount data field.
 */
namespace PinPadService.Models
{
    using System;
    using Common;
    using Common.Helpers;
    using Common.Interfaces;
    using Enums;
    using PinPadService.Raiffeisen.Extentions;

    internal class RaiffeisenPinPadAmountCashBackResponse : RaiffeisenPinPadAmountResponse, IResponse
    {
        private decimal? cashBask;

        public decimal CashBack
        {
            get
            {
                if (!cashBask.HasValue)
                {
                    if (Data.ContainsKey(RaiffeisenPinPadDataEnum.SecondaryAmount))
                    {
                        // The converted value is divided by 100, so a field converting to 1250
                        // gives 12.50; a missing field gives zero, and the result is cached after
                        // the first read.
                        cashBask = (decimal)Data[RaiffeisenPinPadDataEnum.SecondaryAmount].Convert() / 100;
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
