/*
 * Base for Datecs pin pad replies. Initialize checks the frame size, computes an XOR check byte,
 * reads a two-byte big-endian payload length from the header and copies that many bytes into
 * BinaryData. Frame byte 2 is the device status, parsed once into InternalState, which drives
 * Result, States and IsSucceed; byte 1 tells responses apart from Borica and external-internet
 * events. CreateInstance turns any status other than NoError or Busy into an exception, so callers
 * get only successful or busy replies.
 */
using System;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Enums;
using PinPadService.Models.Exceptions;

namespace PinPadService.Models
{
  class DatecsPinPadResponse : IResponse
  {
    private const int MinResponseLength = 6;
    private byte crc;
    protected byte[] binaryResponse;
    protected DatecsPinPadErrorEnum? internalState = null;

    public virtual CommunicationResult Result
    {
      get
      {
        return this.InternalState != DatecsPinPadErrorEnum.NoError ? CommunicationResult.Error : CommunicationResult.Approved;
      }
    }
    internal virtual DatecsPinPadErrorEnum InternalState
    {
      get
      {
        if (!this.internalState.HasValue)
        {
          // Undefined status bytes become GeneralError, so Result reports Error.
          this.internalState = (DatecsPinPadErrorEnum)this.binaryResponse[2];
          if (!Enum.IsDefined(typeof(DatecsPinPadErrorEnum), this.internalState))
          {
            this.internalState = DatecsPinPadErrorEnum.GeneralError;
          }
        }
        return this.internalState.Value;
      }
    }
    public virtual string[] States
    {
      get
      {
        if (this.InternalState == DatecsPinPadErrorEnum.NoError)
        {
          return new string[0];
        }
        else
        {
          return new string[] { EnumHelper<DatecsPinPadErrorEnum>.GetName(this.InternalState) };
        }
      }
    }
    public bool IsBoricaEvent
    {
      get
      {
        return this.binaryResponse[1] == 0x0E;
      }
    }

    public bool IsExternalInternetEvent
    {
      get
      {
        return this.binaryResponse[1] == 0x0F;
      }
    }

    public bool IsResponse
    {
      get
      {
        return this.binaryResponse[1] == 0x00;
      }
    }

    public bool IsValid
    {
      get
      {
        // A well-formed frame has exactly six bytes around the payload and ends with the XOR of
        // every earlier byte, so a 10-byte frame must declare length 4.
        return this.binaryResponse.Length - this.DataLength == MinResponseLength && this.binaryResponse[this.binaryResponse.Length - 1] == this.crc;
      }
    }
    public int DataLength { get; private set; }

    public int ResponseLength
    {
      get
      {
        return this.binaryResponse?.Length ?? 0;
      }
    }

    public byte[] BinaryData { get; private set; }

    public virtual bool IsSucceed
    {
      get
      {
        return this.IsValid && this.InternalState == DatecsPinPadErrorEnum.NoError;
      }
    }

    public static T CreateInstance<T>(byte[] response) where T : DatecsPinPadResponse, new()
    {
      var result = new T();
      result.Initialize(response);
      // The first test reads the property, which fills internalState before the field is read
      // directly.
      if (result.InternalState != DatecsPinPadErrorEnum.NoError && result.internalState != DatecsPinPadErrorEnum.Busy)
      {
        // NoData is reported as Declined with its own exception type; every other failing status
        // is reported as Error.
        if (result.internalState == DatecsPinPadErrorEnum.NoData)
        {
          throw new PinPadNoDataError(CommunicationResult.Declined, result.States);
        }
        else
        {
          throw new PinPadTransactionError(CommunicationResult.Error, result.States);
        }
      }
      return result;
    }

    protected virtual void Initialize(byte[] response)
    {
      if (response == null)
      {
        throw new ArgumentException();
      }
      if (response.Length < MinResponseLength)
      {
        throw new ArgumentOutOfRangeException();
      }

      this.binaryResponse = response;
      this.crc = CalculateCRC(response);
      // Bytes 3 and 4 hold the payload length, high byte first, so 0x01, 0x02 gives 258; the
      // payload starts at byte 5.
      this.DataLength = response[3] << 8;
      this.DataLength += response[4];

      this.BinaryData = new byte[this.DataLength];
      Array.Copy(response, 5, this.BinaryData, 0, this.DataLength);
    }

    public override string ToString()
    {
      return string.Join(" ", this.binaryResponse);
    }

    public static byte CalculateCRC(byte[] response)
    {
      byte result = 0;
      // Covers every byte except the last, header included, unlike the Borica check, which also
      // skips the first byte.
      for (int i = 0; i < response.Length - 1; i++)
      {
        result ^= response[i];
      }
      return result;
    }

    protected int Convert(byte source)
    {
      // Reads the byte's hex digits as a decimal number, so 0x25 becomes 25; a byte with a hex
      // letter, such as 0x1A, makes Int32.Parse throw.
      return Int32.Parse(source.ToString("X"));
    }

  }
}
