/*
 * Interprets an abort reply from the Borica pin pad. The payload is cut into fields at offsets 0,
 * 1 and 3, and the field at index 2 is read as an error code. That code is mapped onto a
 * CommunicationResult and onto the state names callers see. Both the code and the result are
 * parsed on first access and cached in nullable fields.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{

  class BoricaPinPadAbortResponse : BoricaPinPadRangeResponse, IResponse
  {
    private BoricaPinPadErrorEnum? internalError = null;
    private CommunicationResult? result = null;

    public override CommunicationResult Result
    {
      get
      {
        if (!result.HasValue)
        {
          // Customer timeout gives TryAgain, Borica rejection or customer stop gives Declined, and
          // different currency or invalid card gives TryOther. Every other code, including
          // GeneralError, gives Error.
          switch (InternalError)
          {
            case BoricaPinPadErrorEnum.TimeOutCustomer:
              result = CommunicationResult.TryAgain;
              break;
            case BoricaPinPadErrorEnum.RejectBorica:
            case BoricaPinPadErrorEnum.StopCustomer:
              result = CommunicationResult.Declined;
              break;
            case BoricaPinPadErrorEnum.DifferentCurrency:
            case BoricaPinPadErrorEnum.InvalidCard:
              result = CommunicationResult.TryOther;
              break;
            default:
              result = CommunicationResult.Error;
              break;
          }
        }
        return result.Value;
      }
    }

    public override string[] States
    {
      get
      {
        // A first payload byte equal to RequestAccept yields no states; otherwise the only state
        // is the error code's name.
        if (this.InternalResponse == BoricaPinPadResponseEnum.RequestAccept)
        {
          return new string[0];
        }
        else
        {
          return new string[] { EnumHelper<BoricaPinPadErrorEnum>.GetName(InternalError) };
        }
      }
    }

    protected override BoricaPinPadErrorEnum InternalError
    {
      get
      {
        if (!internalError.HasValue)
        {
          internalError = (BoricaPinPadErrorEnum)(int)Data[2].Convert();
          // Codes that are not members of the enum fall back to GeneralError, so Result then
          // reports Error.
          if (!Enum.IsDefined(typeof(BoricaPinPadErrorEnum), internalError))
          {
            internalError = BoricaPinPadErrorEnum.GeneralError;
          }
        }
        return internalError.Value;
      }
    }

    protected override int[] Ranges { get => new [] {0, 1, 3 }; }
  }
}
