/*
 * Extends the amount-success reply with a cashback field: an added offset at 63 makes index 8 the
 * cashback amount and moves the holder ID to index 9.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class BoricaPinPadAmountCashBackSucceedResponse : BoricaPinPadAmountSucceedResponse, IResponse
  {
    private decimal? cashBask = null;

    public override decimal CashBack
    {
      get
      {
        if (!cashBask.HasValue)
        {
          // The converted number is divided by 100, so 1250 becomes 12.50.
          cashBask = (decimal)Data[8].Convert() / 100;
        }
        return cashBask.Value;
      }
    }

    public override string HolderID
    {
      get
      {
        if (String.IsNullOrEmpty(holderID))
        {
          holderID = Data[9].GetString();
        }
        return holderID;
      }
    }

    protected override int[] Ranges { get => new[] { 0, 1, 3, 4, 12, 18, 24, 39, 51, 63 }; }

  }
}
