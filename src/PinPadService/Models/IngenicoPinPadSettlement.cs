/*
 * Reads settlement details from an Ingenico reply whose Data is a dictionary of byte values keyed
 * by tag. The settlement status and message number are stored as ASCII decimal text, parsed with
 * Convert.ToInt32 on first read and cached. When the status tag is present, its name becomes the
 * single state.
 */
using System;
using PinPadService.Enums.Ingenico;
using PinPadService.Interfaces;
using PinPadService.Models.Ingenico;
using Common.Helpers;

namespace PinPadService.Models
{
  class IngenicoPinPadSettlement : IngenicoPinPadResponse
  {
    protected TAG_EFT_SETTLEMENT_STATUS_ENUM? setlementStatus;

    public override string[] States
    {
      get
      {
        if (!Data.ContainsKey(IngenicoTagResponseEnum.TAG_EFT_SETTLEMENT_STATUS))
        {
          return new string[0];
        }
        else
        {
          return new string[] { EnumHelper<TAG_EFT_SETTLEMENT_STATUS_ENUM>.GetName(SetlementStatus) };
        }
      }
    }

    private int? messageNumberResponse = null;


    public int MessageNumberResponse
    {
      get
      {
        if (!messageNumberResponse.HasValue)
        {
          if (!Data.ContainsKey(IngenicoTagResponseEnum.TAG_EFT_MESSAGE_NUMBER))
          {
            // A reply without the message number tag reports 0.
            messageNumberResponse = 0;
          }
          else
          {
            // ASCII bytes 0x31, 0x32 read as "12" and parse to 12; text that is not a number makes
            // Convert.ToInt32 throw.
            messageNumberResponse = Convert.ToInt32(System.Text.Encoding.ASCII.GetString(Data[IngenicoTagResponseEnum.TAG_EFT_MESSAGE_NUMBER]));
          }
        }
        return messageNumberResponse.Value;
      }
    }

    internal virtual TAG_EFT_SETTLEMENT_STATUS_ENUM SetlementStatus
    {
      get
      {
        // When the tag is absent nothing is cached, and Notauthorized is returned on every read.
        if (!setlementStatus.HasValue && Data.ContainsKey(IngenicoTagResponseEnum.TAG_EFT_SETTLEMENT_STATUS))
        {
          var setlementStatusInt = Convert.ToInt32(System.Text.Encoding.ASCII.GetString(Data[IngenicoTagResponseEnum.TAG_EFT_SETTLEMENT_STATUS]));
          setlementStatus = (TAG_EFT_SETTLEMENT_STATUS_ENUM)setlementStatusInt;
        }
        return setlementStatus ?? TAG_EFT_SETTLEMENT_STATUS_ENUM.Notauthorized;
      }
    }

  }
}
