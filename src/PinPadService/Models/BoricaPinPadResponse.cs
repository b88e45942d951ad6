/*
 * Base for every Borica pin pad reply. Initialize checks the frame length, keeps the raw frame,
 * computes an XOR check byte and copies the inner payload into BinaryData for subclasses to parse.
 * The first payload byte is the response code, and the same byte is matched against fixed tables
 * to tell events from responses. CreateInstance runs Initialize on a new object of the requested
 * type, so a generic reply can be parsed again as a more specific one.
 */
using System;
using System.Linq;
using Common.Helpers;
using Common.Interfaces;
using PinPadService.Borica.Extentions;
using PinPadService.Enums;

namespace PinPadService.Models
{
  abstract class BoricaPinPadResponse : IResponse
  {
    private const int MinResponseLength = 5;
    private readonly byte[] responseCodes = new byte[] { 0x32, 0x33 };
    private readonly byte[] eventCodes = new byte[] { 0x35, 0x37, 0x39, 0x42, 0x44, 0x46, 0x48, 0x4A };
    private byte crc;
    protected byte[] binaryResponse;
    protected BoricaPinPadResponseEnum? internalResponse = null;
    public abstract string[] States { get; }

    protected virtual byte[] ResponseCodes
    {
      get => this.responseCodes;
    }
    protected virtual byte[] EventCodes
    {
      get => this.eventCodes;
    }

    public virtual CommunicationResult Result
    {
      get => CommunicationResult.Approved;
    }

    internal virtual BoricaPinPadResponseEnum InternalResponse
    {
      get
      {
        if (!this.internalResponse.HasValue)
        {
          // BinaryData[0] is frame byte 1. An undefined value is treated as RequestAbort, which
          // makes IsSucceed false.
          this.internalResponse = (BoricaPinPadResponseEnum) this.BinaryData[0];
          if (!Enum.IsDefined(typeof(BoricaPinPadResponseEnum), this.internalResponse))
          {
            this.internalResponse = BoricaPinPadResponseEnum.RequestAbort;
          }
        }
        return this.internalResponse.Value;
      }
    }

    public bool IsEvent
    {
      // Byte 1 of the raw frame, which is also BinaryData[0], decides between event and response.
      get { return this.EventCodes.Contains(this.binaryResponse[1]); }
    }

    public bool IsResponse
    {
      get { return this.ResponseCodes.Contains(this.binaryResponse[1]); }
    }

    public bool IsValid
    {
      // The last frame byte must equal the XOR of all bytes between the first and the last.
      get { return this.binaryResponse[this.binaryResponse.Length - 1] == this.crc; }
    }

    public int DataLength { get; private set; }

    public int ResponseLength
    {
      get { return this.binaryResponse?.Length ?? 0; }
    }

    public byte[] BinaryData { get; private set; }

    public virtual bool IsSucceed
    {
      get { return this.IsValid && this.InternalResponse!=BoricaPinPadResponseEnum.RequestAbort; }
    }

    public static T CreateInstance<T>(byte[] response) where T : BoricaPinPadResponse, new()
    {
      var result = new T();
      result.Initialize(response);
      return result;
    }

    public static T CreateInstance<T>(BoricaPinPadResponse response) where T : BoricaPinPadResponse, new()
    {
     var result = new T();
      // Reads the same raw frame again as type T, so a reply first read generically can be
      // reinterpreted once its kind is known.
      result.Initialize(response.binaryResponse);
      return result;
    }
    
    protected virtual void Initialize(byte[] response)
    {
      if (response == null)
      {
        throw new ArgumentException();
      }

      // Frames shorter than 5 bytes are rejected before any index is read.
      if (response.Length < MinResponseLength)
      {
        throw new ArgumentOutOfRangeException();
      }

      this.binaryResponse = response;
      this.crc = CalculateCRC(response);

      // The payload drops the first byte and the last two, so a 7-byte frame gives DataLength 4
      // and BinaryData holds bytes 1 to 4.
      this.DataLength = response.Length - 3;

      this.BinaryData = new byte[this.DataLength];
      Array.Copy(response, 1, this.BinaryData, 0, this.DataLength);
    }

    public override string ToString()
    {
      return string.Join(" ", binaryResponse);
    }

    public static byte CalculateCRC(byte[] response)
    {
      byte result = 0;
      // The first and last bytes are skipped, but the next-to-last byte is included. For frame
      // bytes 0x31, 0x32 and 0x33 between the ends, the result is 0x30.
      for (int i = 1; i < response.Length - 1; i++)
      {
        result ^= response[i];
      }

      return result;
    }
  }
}
