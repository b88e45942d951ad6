/*
 * Reads a Datecs reply whose whole payload is one field, converted to a count on every access with
 * no caching.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Datecs.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class DatecsPinPadCountResponse : DatecsPinPadRangeResponse, IResponse
  {
    public int Count
    {
      get
      {
        return (int)Data[0].Convert();
      }
    }
    protected override int[] Ranges { get=> new int[1] { 0 }; }
  }
}
