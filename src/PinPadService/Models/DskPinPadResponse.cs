using Common.Helpers;
using Common.Interfaces;
using PinPadService.Dsk.Extentions;
using PinPadService.Enums;
using PinPadService.Models.Exceptions;
using System;
using System.Collections.Generic;

namespace PinPadService.Models
{
    /// <summary>
    /// Represents basic response of DSK pin pad
    /// </summary>
    internal class DskPinPadResponse : IResponse
    {
        /// <summary>
        /// Twelve header bytes, plus one leading byte and two trailing bytes excluded from the
        /// data, make 15. Anything shorter cannot hold every header field read below.
        /// </summary>
        private const int MinResponseLength = 15;
        /// <summary>
        /// Field separator. The header comes before the first FS, and each data field ends with
        /// one.
        /// </summary>
        private const byte FS = 0x1C;

        protected byte[] binaryResponse;
        protected int? protocolVersion;
        protected DskPinPadCommandEnum? transactionType;
        protected DskPinPadErrorEnum? error;
        protected int? sequenceNumber;

        /// <summary>
        /// Computed from the received bytes and compared with the last byte in IsValid.
        /// </summary>
        private byte crc;


        /// <summary>
        /// Returns textual representation of error
        /// </summary>
        public string[] States => IsSucceed ? new string[0] : new string[] { EnumHelper<DskPinPadErrorEnum>.GetName(Error) };

        /// <summary>
        /// Gets value which shows if response is valid
        /// </summary>
        public bool IsValid => binaryResponse[binaryResponse.Length - 1] == crc;

        /// <summary>
        /// Gets the length of the response data
        /// </summary>
        public int DataLength { get; private set; }

        /// <summary>
        /// Gets the length of the response
        /// </summary>
        public int ResponseLength => binaryResponse != null ? binaryResponse.Length : 0;

        /// <summary>
        /// Response data as byte array
        /// </summary>
        public byte[] BinaryData { get; private set; }

        /// <summary>
        /// Separated by FS byte array
        /// </summary>
        public byte[][] SeparatedBinaryData { get; private set; }

        /// <summary>
        /// Key - value pairs of have binary response as binary data
        /// </summary>
        public IDictionary<DskPinPadDataEnum, byte[]> Data { get; private set; }

        /// <summary>
        /// Gets header of the respose as byte array
        /// </summary>
        public byte[] BinaryHeader => SeparatedBinaryData[0];

        /// <summary>
        /// Gets protocol version of the pin pad
        /// </summary>
        public int ProtocolVersion
        {
            get
            {
                if (!protocolVersion.HasValue)
                {
                    // Header layout in ASCII digits: 0-2 version, 3 direction flag, 4-5
                    // transaction type, 6-8 error code, 9-11 sequence number. Non-digit bytes make
                    // int.Parse throw.
                    protocolVersion = int.Parse(BinaryHeader.SubArray(0, 3).GetString());
                }

                return protocolVersion.Value;
            }
        }

        /// <summary>
        /// Gets value which shows if response is request or response
        /// </summary>
        public bool IsResponse => BinaryHeader[3] == 0x31;

        /// <summary>
        /// Gets type of the transaction for witch pin pad has responsed
        /// </summary>
        public DskPinPadCommandEnum TransactionType
        {
            get
            {
                if (!transactionType.HasValue)
                {
                    transactionType = (DskPinPadCommandEnum)(int.Parse(BinaryHeader.SubArray(4, 2).GetString()));
                }

                return transactionType.Value;
            }
        }

        /// <summary>
        /// Gets state of pin pad
        /// </summary>
        public DskPinPadErrorEnum Error
        {
            get
            {
                if (!error.HasValue)
                {
                    error = (DskPinPadErrorEnum)int.Parse(BinaryHeader.SubArray(6, 3).GetString());
                    // Unknown codes collapse to GeneralError so States always names a defined
                    // value.
                    if (!Enum.IsDefined(typeof(DskPinPadErrorEnum), error))
                    {
                        error = DskPinPadErrorEnum.GeneralError;
                    }
                }

                return error.Value;
            }
        }

        /// <summary>
        /// Gets sequence number of request or response
        /// </summary>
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

        /// <summary>
        /// Gets completation of request
        /// </summary>
        public virtual bool IsSucceed => IsValid && Error == DskPinPadErrorEnum.ApprovedTransaction;

        /// <summary>
        /// Create response
        /// </summary>
        /// <typeparam name="T">DSK pin pad response type</typeparam>
        /// <param name="response">Response as a byte array</param>
        /// <returns>Created response</returns>
        public static T CreateInstance<T>(byte[] response) where T : DskPinPadResponse, new()
        {
            T result = new T();
            result.Initialize(response);
            // Only responses are checked. An echoed request is returned even if its CRC or error
            // code is bad.
            if (result.IsResponse && !result.IsSucceed)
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

            binaryResponse = response;

            // The CRC is taken over the whole frame here, before any slicing.
            crc = CalculateCRC(response);

            // The first byte and the last two bytes are dropped. A 20-byte frame gives 17 data
            // bytes, copied from index 1.
            DataLength = response.Length - 3;
            BinaryData = new byte[DataLength];
            Array.Copy(response, 1, BinaryData, 0, DataLength);

            SeparatedBinaryData = Split(BinaryData);

            Data = GetData(SeparatedBinaryData);
        }

        /// <summary>
        /// Each FS closes a segment. Bytes after the last FS are not returned.
        /// </summary>
        protected byte[][] Split(byte[] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            var result = new List<byte[]>();
            int index = 0;
            bool separated = false;
            for (int i = 0; i < source.Length; i++)
            {
                if (source[i] == FS)
                {
                    result.Add(source.SubArray(index, i - index));
                    index = i + 1;
                    separated = true;
                }
            }

            // With no FS the whole data becomes the header and Data stays empty.
            if (!separated)
            {
                result.Add(source);
            }

            return result.ToArray();
        }

        protected IDictionary<DskPinPadDataEnum, byte[]> GetData(byte[][] source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            IDictionary<DskPinPadDataEnum, byte[]> result = new Dictionary<DskPinPadDataEnum, byte[]>();
            // Segment 0 is the header. In every other segment the first byte is the key and the
            // rest is the value. A repeated key makes Dictionary.Add throw, and an empty segment
            // fails on [0].
            for (int i = 1; i < source.Length; i++)
            {
                result.Add((DskPinPadDataEnum)source[i][0],
                    source[i].SubArray(1, source[i].Length - 1));
            }

            return result;
        }

        /// <summary>
        /// Bytes are printed as decimal numbers separated by spaces.
        /// </summary>
        public override string ToString() => string.Join(" ", binaryResponse);

        /// <summary>
        /// XOR of every byte except the first and last. For example, bytes 02 01 02 04 xx give 07.
        /// Arrays shorter than 3 bytes give 0.
        /// </summary>
        public static byte CalculateCRC(byte[] response)
        {
            byte result = 0x00;
            for (int i = 1; i < response.Length - 1; i++)
            {
                result = (byte)(result ^ response[i]);
            }

            return result;
        }
    }
}
