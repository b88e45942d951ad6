/*
 * Provides the ASCII helpers that the Borica, Datecs and Raiffeisen extensions forward to. Amounts
 * become decimal digit text, and received digit fields are parsed back to numbers.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;

namespace PinPadService.Dsk.Extentions
{
    /// <summary>
    /// Frames of the ASCII protocols: numbers travel as decimal digits
    /// </summary>
    internal static class ConvertToByteArrayExtentions
    {
        public static byte[] Merge(this byte[] source, byte b)
        {
            return source.Merge(new[] { b });
        }

        public static byte[] Merge(this byte[] source, byte[] data)
        {
            // Treats a null on either side as empty, so a frame can be built from a null start,
            // and returns a new array without changing the inputs.
            return (source ?? new byte[0]).Concat(data ?? new byte[0]).ToArray();
        }

        /// <summary>
        /// Amount in cents as ASCII digits
        /// </summary>
        public static byte[] Convert(this decimal amount)
        {
            // 10.5 gives the digits "1050". Half cents round to even, so 0.125 gives "12", and a
            // negative amount gets a leading '-'.
            return decimal.Round(amount * 100).ToString("0", CultureInfo.InvariantCulture).Convert();
        }

        public static byte[] Convert(this string value)
        {
            // Characters outside ASCII become '?' bytes, and null gives an empty array.
            return Encoding.ASCII.GetBytes(value ?? string.Empty);
        }

        /// <summary>
        /// Number written as ASCII digits
        /// </summary>
        public static long Convert(this byte[] value)
        {
            // Surrounding spaces are ignored. An empty or non-numeric field gives 0 rather than an
            // error, so a 0 result can mean either.
            return long.TryParse(value.GetString().Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static string GetString(this byte[] value)
        {
            return Encoding.ASCII.GetString(value);
        }

        public static byte[] SubArray(this byte[] source, int index, int length)
        {
            // Throws when index plus length runs past the end of source.
            var result = new byte[length];
            Array.Copy(source, index, result, 0, length);
            return result;
        }
    }
}
