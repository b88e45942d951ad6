/*
 * Represents a Borica accept reply, cut at offsets 0 and 1 into a one-byte code and the rest of
 * the payload.
 */
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class BoricaPinPadRequestAcceptResponse : BoricaPinPadRangeResponse, IResponse
  {

    protected override int[] Ranges { get => new [] { 0, 1 }; }

  }
}
