/*
 * Base for Datecs replies with fixed-offset fields. After the base class extracts BinaryData using
 * the header length, Initialize cuts it at the offsets each subclass supplies through the abstract
 * Ranges and keeps the slices in Data.
 */
using System;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Datecs.Extentions;

namespace PinPadService.Models
{
  abstract class DatecsPinPadRangeResponse : DatecsPinPadResponse, IResponse
  {
    protected abstract int[] Ranges { get; }

    protected byte[][] Data { get; private set; }

    protected override void Initialize(byte[] response)
    {
      base.Initialize(response);
      this.Data = Split(this.BinaryData);
    }

    protected byte[][] Split(byte[] source)
    {
      if (source == null)
      {
        throw new ArgumentNullException();
      }
      var result = new byte[Ranges.Length][];
      // An empty payload returns an array of null slices.
      if (source.Length == 0)
      {
        return result;
      }
      for (int currentRangeIndex = 0; currentRangeIndex < this.Ranges.Length; currentRangeIndex++)
      {
        int count = 0;
        if (currentRangeIndex + 1 < Ranges.Length)
        {
          // Lengths come from consecutive offsets, and the last slice takes the remainder: offsets
          // 0, 1 and 2 on a 5-byte payload give 1, 1 and 3 bytes.
          count = this.Ranges[currentRangeIndex + 1] - this.Ranges[currentRangeIndex];
        }
        else
        {
          count = source.Length - this.Ranges[currentRangeIndex];
        }
        result[currentRangeIndex] = source.SubArray(this.Ranges[currentRangeIndex], count);
      }
      return result;
    }
  }
}
