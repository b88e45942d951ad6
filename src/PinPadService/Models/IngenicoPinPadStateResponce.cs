/*
 * Reads the PED state from an Ingenico reply, stored under a numeric tag cast to
 * IngenicoTagResponseEnum. When that tag is present, the state's name is reported as the single
 * state. Result is a plain settable property with no link to the parsed data.
 */
using System;
using Common.Helpers;
using PinPadService.Enums;
using PinPadService.Enums.Ingenico;
using PinPadService.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Models.Ingenico;

namespace PinPadService.Models
{
  class IngenicoPinPadStateResponce : IngenicoPinPadResponse
  {
    private const int TAG_ECR_PED_STATE = 524292;
    protected TAG_ECR_PED_STATE_enum? pedState;
    public CommunicationResult Result
    {
      get;
      set;
    }

    public TAG_ECR_PED_STATE_enum PedState
    {
      get
      {
        if (!pedState.HasValue && Data.ContainsKey((IngenicoTagResponseEnum)TAG_ECR_PED_STATE))
        {
          byte[] stateBytes;
          Data.TryGetValue((IngenicoTagResponseEnum)TAG_ECR_PED_STATE, out stateBytes);
          // Merges zero bytes in until the value is four bytes long, because BitConverter.ToInt32
          // reads four bytes from index 0.
          while (stateBytes.Length < 4)
          {
            stateBytes = stateBytes.Merge(new byte[1] { 0x00 });
          }
          pedState = (TAG_ECR_PED_STATE_enum)BitConverter.ToInt32(stateBytes,0);
        }
        // Without the tag nothing is parsed and reading Value throws InvalidOperationException;
        // States checks for the tag before calling this.
        return pedState.Value;
      }
    }
    public override string[] States
    {
      get
      {
        if (!Data.ContainsKey((IngenicoTagResponseEnum)TAG_ECR_PED_STATE))
        {
          return new string[0];
        }
        else
        {
          return new string[] { EnumHelper<TAG_ECR_PED_STATE_enum>.GetName(PedState) };
        }
      }
    }
  }
}
