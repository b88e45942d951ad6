/*
 * Base for Borica replies whose payload is a run of fixed-width fields. After the base class
 * extracts BinaryData, Initialize cuts it at the offsets in Ranges and stores the slices in Data,
 * which subclasses index by field number. Subclasses change the layout only by overriding Ranges;
 * the default gives two fields.
 */
using System;
using System.Text;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  class BoricaPinPadRangeResponse : BoricaPinPadResponse, IResponse
  {
    private int? ecrNumber = null;
    protected virtual BoricaPinPadErrorEnum InternalError
    {
      // Defaults to no error; the abort reply overrides this with the code it parses.
      get => BoricaPinPadErrorEnum.NoError;
    }

    public override string[] States
    {
      get => new string[0];
    }

    protected virtual int[] Ranges { get => new int[] { 0, 1 }; }
    protected byte[][] Data { get; private set; }

    internal int EcrNumber
    {
      get
      {
        if (!ecrNumber.HasValue)
        {
          // With the default offsets, index 0 is a single byte and index 1 holds everything after
          // it.
          ecrNumber = (int)Data[1].Convert();
        }
        return ecrNumber.Value;
      }
    }

    protected override void Initialize(byte[] response)
    {
      base.Initialize(response);
      // Must run after base.Initialize, because BinaryData is only set there.
      this.Data = Split(this.BinaryData);
    }

    protected byte[][] Split(byte[] source)
    {
      if (source == null)
      {
        throw new ArgumentNullException();
      }
      var result = new byte[Ranges.Length][];
      if (source.Length == 0)
      {
        return result;
      }
      for (int currentRangeIndex = 0; currentRangeIndex < this.Ranges.Length; currentRangeIndex++)
      {
        int count;
        if (currentRangeIndex + 1 < Ranges.Length)
        {
          // A field's length is the gap to the next offset, and the last field takes the rest:
          // offsets 0, 1 and 3 on 10 bytes give lengths 1, 2 and 7.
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
