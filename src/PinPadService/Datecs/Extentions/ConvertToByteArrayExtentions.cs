/*
 * Provides the binary encodings of the Datecs protocol: numbers go as big-endian bytes and dates
 * as BCD, and received data is split as BER-TLV into a dictionary keyed by tag. String, merge and
 * sub-array work is handed to the DSK ASCII helpers. ToBigEndian is the core of the number
 * encoders: it pads to a minimum width and grows past it only when the value needs more bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PinPadService.Enums;
using Ascii = PinPadService.Dsk.Extentions.ConvertToByteArrayExtentions;

namespace PinPadService.Datecs.Extentions
{
    internal static class ConvertToByteArrayExtentions
    {
        public static byte[] Merge(this byte[] source, byte[] data) => Ascii.Merge(source, data);

        public static byte[] Convert(this ushort value, bool trimLeadingZeros)
        {
            // With trimLeadingZeros the value takes as few bytes as it needs, at least one: 5
            // gives 05 instead of 00 05, and 300 gives 01 2C either way.
            return ((ulong)value).ToBigEndian(trimLeadingZeros ? 1 : 2);
        }

        public static byte[] Convert(this uint value, bool trimLeadingZeros)
        {
            return ((ulong)value).ToBigEndian(trimLeadingZeros ? 1 : 4);
        }

        /// <summary>
        /// EMV date (tag 9A): YY MM DD in BCD
        /// </summary>
        public static byte[] Convert(this DateTime value)
        {
            // Each part puts its tens in the high nibble and its units in the low one: day 25
            // becomes 0x25 and month 7 becomes 0x07. The year keeps only its last two digits.
            return new[] { value.Year % 100, value.Month, value.Day }.Select(part => (byte)(part / 10 << 4 | part % 10)).ToArray();
        }

        /// <summary>
        /// Amount in minor units as a 4-byte big-endian binary number
        /// </summary>
        public static byte[] Convert(this decimal amount)
        {
            // 12.345 gives 1234.5 minor units, which rounds to even as 1234 (00 00 04 D2). Amounts
            // beyond four bytes get extra leading bytes rather than being cut, and a negative
            // amount throws OverflowException at the cast.
            return ((ulong)decimal.Round(amount * 100)).ToBigEndian(4);
        }

        public static byte[] Convert(this string value) => Ascii.Convert(value);

        public static byte[] Convert(this bool value)
        {
            return new[] { value ? (byte)0x01 : (byte)0x00 };
        }

        /// <summary>
        /// Big-endian binary unsigned number
        /// </summary>
        public static long Convert(this byte[] value)
        {
            return value.Aggregate(0L, (result, b) => result << 8 | b);
        }

        public static string GetString(this byte[] value) => Ascii.GetString(value);

        public static byte[] SubArray(this byte[] source, int index, int length) => Ascii.SubArray(source, index, length);

        /// <summary>
        /// Splits BER-TLV data by tag
        /// </summary>
        public static IDictionary<BoricaTransactionEnum, byte[]> Split(this byte[] value)
        {
            var result = new Dictionary<BoricaTransactionEnum, byte[]>();
            var index = 0;
            while (index < value.Length)
            {
                // If the low five bits of the first tag byte are all set, the tag continues: each
                // following byte is appended while the previous one has bit 0x80 set, so 9F 02
                // becomes tag 0x9F02.
                uint tag = value[index++];
                if ((tag & 0x1F) == 0x1F)
                {
                    do
                    {
                        tag = tag << 8 | value[index];
                    }
                    while ((value[index++] & 0x80) == 0x80);
                }

                // A length byte with bit 0x80 set gives the count of length bytes that follow: 81
                // C8 means 200, and 82 01 00 means 256.
                int length = value[index++];
                if ((length & 0x80) == 0x80)
                {
                    var count = length & 0x7F;
                    length = (int)value.SubArray(index, count).Convert();
                    index += count;
                }

                // If a tag repeats, only its last value is kept.
                result[(BoricaTransactionEnum)tag] = value.SubArray(index, length);
                index += length;
            }

            return result;
        }

        private static byte[] ToBigEndian(this ulong value, int minLength)
        {
            var bytes = new List<byte>();
            // Bytes are produced from the low end and inserted at the front, and the loop runs
            // while value bits remain or the minimum width is not yet reached. So 0 with width 1
            // gives 00, and 0x1234 with width 4 gives 00 00 12 34.
            for (; value != 0 || bytes.Count < minLength; value >>= 8)
            {
                bytes.Insert(0, (byte)value);
            }

            return bytes.ToArray();
        }
    }
}
