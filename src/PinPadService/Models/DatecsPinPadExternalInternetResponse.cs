/*
 * Parses a Datecs external-internet event payload. Byte 0 is the subevent code and byte 1 is the
 * socket ID. The remaining bytes are left in a third field for subclasses such as the send-data
 * reply.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class DatecsPinPadExternalInternetResponse : DatecsPinPadRangeResponse, IResponse
  {
    public DatecsExternalInternetSubeventEnum Subevent
    {
      get
      {
        return (DatecsExternalInternetSubeventEnum)(int)Data[0].Convert();
      }
    }

    public int SocketID
    {
      get
      {
        return (int)Data[1].Convert();
      }
    }
    protected override int[] Ranges { get => new int[] { 0, 1, 2 }; }
  }
}
