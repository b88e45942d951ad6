/*
 * Exposes the third field of an external-internet event, everything after the subevent and socket
 * ID, as the data to send.
 */
using Common.Helpers;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class DatecsPinPadSendDataResponse : DatecsPinPadExternalInternetResponse
  {
    public byte[] SendingData
    {
      get
      {
        return Data[2];
      }
    }
  }
}
