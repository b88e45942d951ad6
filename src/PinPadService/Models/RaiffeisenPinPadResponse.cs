/*
 * Parses a raw pin pad frame into a header and tagged data fields. CreateInstance builds the
 * object and calls Initialize. Initialize checks the length, computes an XOR checksum, strips the
 * framing bytes and splits the rest on the FS separator. The first segment is the header, and each
 * later one becomes a Data entry keyed by its first byte. Header values are parsed from fixed
 * ASCII digit positions on first read and cached. IsSucceed combines the checksum test with an
 * approved error code, and CreateInstance throws when a response fails it.
 */
namespace PinPadService.Models
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Common.Helpers;
    using Common.Interfaces;
    using Enums;
    using Exceptions;
    using PinPadService.Raiffeisen.Extentions;

    internal class RaiffeisenPinPadResponse : IResponse
    {
        public string[] States
        {
            get
            {
                if(IsSucceed)
                {
                    return new string[0];
                }
                else
                {
                    return new string[] { EnumHelper<RaiffeisenPinPadErrorEnum>.GetName(Error) };
                }
            }
        }

        /// <summary>
        /// The last byte of the frame must equal the XOR of all the bytes between the first and the
        /// last, as computed by CalculateCRC.
        /// </summary>
        public bool IsValid => this.binaryResponse[this.binaryResponse.Length - 1] == this.crc;

        private const int MinResponseLength = 15;
        private const byte FS = 0x1C;

        protected byte[] binaryResponse;

        private byte crc;

        public int DataLength { get; private set; }

        public int ResponseLength => binaryResponse?.Length ?? 0;

        public byte[] BinaryData { get; private set; }

        public byte[][] SeparatedBinaryData { get; private set; }

        public IDictionary<RaiffeisenPinPadDataEnum, byte[]> Data { get; private set; }

        /// <summary>
        /// Header layout by offset: 0-2 protocol version, 3 response flag, 4-5 transaction type,
        /// 6-8 error code and 9-11 sequence number, all as ASCII digits.
        /// </summary>
        public byte[] BinaryHeader => SeparatedBinaryData[0];

        protected int? protocolVersion;

        public int ProtocolVersion
        {
            get
            {
                if (!protocolVersion.HasValue)
                {
                    protocolVersion = int.Parse(BinaryHeader.SubArray(0, 3).GetString());
                }
                return protocolVersion.Value;
            }
        }

        public bool IsResponse => this.BinaryHeader[3] == '1';

        protected RaiffeisenPinPadCommandEnum? transactionType;

        public RaiffeisenPinPadCommandEnum TransactionType
        {
            get
            {
                if (!transactionType.HasValue)
                {
                    transactionType = (RaiffeisenPinPadCommandEnum)int.Parse(BinaryHeader.SubArray(4, 2).GetString());
                }
                return transactionType.Value;
            }
        }

        protected RaiffeisenPinPadErrorEnum? error;

        public RaiffeisenPinPadErrorEnum Error
        {
            get
            {
                if (!error.HasValue)
                {
                    error = (RaiffeisenPinPadErrorEnum)int.Parse(BinaryHeader.SubArray(6, 3).GetString());
                    // Any numeric code the enum does not define is folded into GeneralError, so
                    // Error always holds a named value and States can print it.
                    if (!Enum.IsDefined(typeof(RaiffeisenPinPadErrorEnum), error))
                    {
                        error = RaiffeisenPinPadErrorEnum.GeneralError;
                    }
                }

                return error.Value;
            }
        }

        protected int? sequenceNumber;

        public int SequenceNumber
        {
            get
            {
                if (!sequenceNumber.HasValue)
                {
                    sequenceNumber = int.Parse(BinaryHeader.SubArray(9, 3).GetString());
                }
                return sequenceNumber.Value;
            }
        }

        public virtual bool IsSucceed => IsValid && Error == RaiffeisenPinPadErrorEnum.ApprovedTransaction;

        public static T CreateInstance<T>(byte[] response) where T : RaiffeisenPinPadResponse, new()
        {
            var result = new T();
            result.Initialize(response);

            // Frames whose flag byte is not '1' are returned even when they do not succeed; only
            // responses are checked.
            if (result.IsResponse &&
                !result.IsSucceed)
            {
                throw new PinPadTransactionError(CommunicationResult.Error, result.States);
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

            // BinaryData drops the first byte and the last two: for a 20-byte frame it holds bytes
            // 1 through 17, which is 17 bytes, leaving out byte 18 and the checksum byte 19.
            this.DataLength = response.Length - 3;
            this.BinaryData = new byte[DataLength];
            Array.Copy(response, 1, BinaryData, 0, DataLength);

            this.SeparatedBinaryData = Split(BinaryData);
            this.Data = GetData(this.SeparatedBinaryData);
        }

        protected byte[][] Split(byte[] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            var dataList = new List<byte[]>();
            var start = 0;
            var hasSplit = false;
            // A segment is added only when an FS closes it, so for A FS B FS C the result is A and
            // B; with no FS at all, the whole source is one segment.
            for (var i = 0; i < source.Length; i++)
            {
                if (source[i] == RaiffeisenPinPadResponse.FS)
                {
                    dataList.Add(source.SubArray(start, i - start));
                    start = i + 1;
                    hasSplit = true;
                }
            }

            if (!hasSplit)
            {
                dataList.Add(source);
            }

            return dataList.ToArray();
        }

        protected IDictionary<RaiffeisenPinPadDataEnum, byte[]> GetData(byte[][] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            var result = new Dictionary<RaiffeisenPinPadDataEnum, byte[]>();
            // Index 0 is the header and is skipped; a tag seen twice makes Dictionary.Add throw
            // ArgumentException.
            for (var i = 1; i < source.Length; i++)
            {
                result.Add((RaiffeisenPinPadDataEnum)source[i][0], source[i].SubArray(1, source[i].Length - 1));
            }

            return result;
        }

        public override string ToString()
        {
            return string.Join(" ", this.binaryResponse);
        }

        public static byte CalculateCRC(byte[] response)
        {
            byte result = 0;
            // The XOR runs from index 1 to Length - 2, leaving out the first byte and the last
            // byte, which is the checksum being compared.
            for(var i = 1; i < response.Length - 1; i++)
            {
                result ^= response[i];
            }

            return result;
        }
    }
}
