/*
 * Parses a framed Ingenico reply into raw bytes and a tag-to-value dictionary. CreateInstance
 * builds the object and then calls Initialize. Initialize reads a 4-byte length from the start of
 * the frame, copies that many bytes from offset 8, and cuts them into TLV pieces with Split.
 * GetData then turns each piece into a dictionary entry keyed by IngenicoTagResponseEnum. Data,
 * BinaryData and SeparatedBinaryData stay null until Initialize has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PinPadService.Enums.Ingenico;
using PinPadService.Raiffeisen.Extentions;
using Common.Interfaces;

namespace PinPadService.Models.Ingenico
{
    internal class IngenicoPinPadResponse : IResponse
    {
        /// <summary>
        /// Eight bytes are the header: 4 hold the data length and 4 more are skipped before the
        /// data starts.
        /// </summary>
        private const int MinResponseLength = 8;
        protected byte[] binaryResponse;
        protected IDictionary<IngenicoTagResponseEnum, byte[]> Data { get; private set; }
        protected TAG_ECR_PED_STATE_enum? tag_ECR_PED_STATE_enum;
        public int DataLength { get; private set; }
        public byte[] BinaryData { get; private set; }
        public byte[][] SeparatedBinaryData { get; private set; }

        /// <summary>
        /// The base type reports no states; derived responses supply their own.
        /// </summary>
        public virtual string[] States { get => new string[] { }; }


        /// <summary>
        /// Each piece arrives from Split as four tag bytes (already reversed there) followed by the
        /// value. Reversing them again here restores wire order before ToInt32. For example, wire
        /// tag 01 02 03 04 becomes 04 03 02 01 in Split, then 01 02 03 04 here; a little-endian
        /// machine reads that as 0x04030201. A repeated tag makes Add throw ArgumentException.
        /// </summary>
        protected IDictionary<IngenicoTagResponseEnum, byte[]> GetData(byte[][] source)
        {
            // Шаблон ответа приходит в виде TLV(2404 0300 0100 2434 0400 0100 0100 3034 0000) (L - 4 byte)
            if (source == null) { throw new ArgumentNullException(); }

            Dictionary<IngenicoTagResponseEnum, byte[]> result = new Dictionary<IngenicoTagResponseEnum, byte[]>();
            for (int i = 0; i < source.Length; i++)
            {
                byte[] tag = source[i].SubArray(0, 4);
                Array.Reverse(tag);
                result.Add((IngenicoTagResponseEnum)BitConverter.ToInt32(tag, 0), source[i].SubArray(4, source[i].Length - 4));
            }
            return result;
        }

        /// <summary>
        /// The object must be created through here, because new T() alone leaves Data null.
        /// Initialize is virtual, so subclasses can extend the parsing.
        /// </summary>
        public static T CreateInstance<T>(byte[] response) where T : IngenicoPinPadResponse, new()
        {
            var obj = new T();
            obj.Initialize(response);
            return obj;
        }

        protected virtual void Initialize(byte[] response)
        {

            // A null response throws ArgumentException and a frame shorter than the header throws
            // ArgumentOutOfRangeException.
            if (response == null)
            {
                throw new ArgumentException();
            }
            if (response.Length < MinResponseLength)
            {
                throw new ArgumentOutOfRangeException();
            }
            var responseLengthInBytes = new byte[4];
            Array.Copy(response, 0, responseLengthInBytes, 0, 4);
            // BitConverter uses the machine's byte order, little-endian on common hardware.
            DataLength = BitConverter.ToInt32(responseLengthInBytes, 0); //получили общую длину данных
            // Example: a 20-byte response leaves 12 bytes after the header, so a length of 12
            // passes and 13 throws.
            if (DataLength < 0 || DataLength > response.Length - 8)
            {
                throw new ArgumentOutOfRangeException();
            }
            // Two separate copies are kept: binaryResponse feeds Split, and BinaryData is the
            // public copy.
            binaryResponse = new byte[DataLength]; //создали массив для хранения данных
            Array.Copy(response, 8, binaryResponse, 0, DataLength); //перепечатали туда данные
            BinaryData = new byte[DataLength];
            Array.Copy(response, 8, BinaryData, 0, DataLength);
            SeparatedBinaryData = Split(binaryResponse); //Разделили
            Data = GetData(SeparatedBinaryData);
        }
        /// <summary>
        /// Writes two lowercase hex digits per byte, so {0x0A, 0xFF} gives "0aff". A null array
        /// throws NullReferenceException.
        /// </summary>
        public static string ByteArrayToString(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Walks the data as repeated [4-byte tag][4-byte little-endian length][value]. It throws
        /// ArgumentOutOfRangeException when fewer than 8 bytes remain for a header or when the
        /// declared length runs past the end. Empty input gives an empty array. Only the tag and
        /// the value are kept.
        /// </summary>
        protected byte[][] Split(byte[] source)
        {
            var result = new List<byte[]>();
            var i = 0;
            // The whole data block is written to the console as hex on every parse.
            Console.WriteLine("answer " + ByteArrayToString(source));
            while (i < source.Length)
            {
                var tlvTag = new byte[0];
                var tlvLength = new byte[0];
                var tlvValue = new byte[0];
                if (source.Length - i < 8)
                {
                    throw new ArgumentOutOfRangeException();
                }
                for (var k = 0; k < 4; k++, i++)
                {
                    tlvTag = ConvertToByteArrayExtentions.Merge(tlvTag, new[] { source[i] });

                }
                Array.Reverse(tlvTag);// переворачиваем

                for (var k = 0; k < 4; k++, i++)
                {
                    tlvLength = ConvertToByteArrayExtentions.Merge(tlvLength, new[] { source[i] });

                }
                // Unlike the tag, the length bytes are not reversed.
                uint valueLength = BitConverter.ToUInt32(tlvLength, 0);
                if (valueLength > source.Length - i)
                {
                    throw new ArgumentOutOfRangeException();
                }
                for (var k = 0; k < valueLength; k++, i++)
                {
                    tlvValue = ConvertToByteArrayExtentions.Merge(tlvValue, new[] { source[i] });

                }
                result.Add(ConvertToByteArrayExtentions.Merge(tlvTag, tlvValue));
            }
            return result.ToArray();
        }

    }
}
