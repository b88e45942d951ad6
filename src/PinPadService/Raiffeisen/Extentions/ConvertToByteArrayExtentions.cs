/*
 * Forwards every Raiffeisen conversion to the DSK ASCII helpers, so amounts go out as cent digits
 * and received numbers are parsed the same way. Any change to the DSK encodings therefore changes
 * Raiffeisen frames too.
 */
using Ascii = PinPadService.Dsk.Extentions.ConvertToByteArrayExtentions;

namespace PinPadService.Raiffeisen.Extentions
{
    /// <summary>
    /// Raiffeisen frames are written as the DSK ones
    /// </summary>
    internal static class ConvertToByteArrayExtentions
    {
        public static byte[] Merge(this byte[] source, byte b) => Ascii.Merge(source, b);

        public static byte[] Merge(this byte[] source, byte[] data) => Ascii.Merge(source, data);

        public static byte[] Convert(this decimal amount) => Ascii.Convert(amount);

        public static byte[] Convert(this string value) => Ascii.Convert(value);

        /// <summary>
        /// An unreadable numeric field reads as 0.
        /// </summary>
        public static long Convert(this byte[] value) => Ascii.Convert(value);

        public static string GetString(this byte[] value) => Ascii.GetString(value);

        public static byte[] SubArray(this byte[] source, int index, int length) => Ascii.SubArray(source, index, length);
    }
}
