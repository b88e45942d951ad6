using System.Text;
using Ascii = PinPadService.Dsk.Extentions.ConvertToByteArrayExtentions;
using Binary = PinPadService.Datecs.Extentions.ConvertToByteArrayExtentions;

namespace PinPadService.Borica.Extentions
{
    /// <summary>
    /// Borica mixes both encodings: amounts go as ASCII digits, and one- or two-byte codes go as
    /// binary.
    /// </summary>
    internal static class ConvertToByteArrayExtentions
    {
        private const int AmountLength = 12;
        private const int CodeLength = 2;

        public static byte[] Merge(this byte[] source, byte[] data) => Ascii.Merge(source, data);

        /// <summary>
        /// Amount in stotinki as 12 ASCII digits
        /// </summary>
        public static byte[] Convert(this decimal amount)
        {
            // For example, 12.34 becomes "1234" and then "000000001234". Amounts with more than 12
            // digits are not cut.
            return Ascii.Convert(Ascii.GetString(Ascii.Convert(amount)).PadLeft(AmountLength, '0'));
        }

        /// <summary>
        /// A code of one or two characters is read as its character codes (BoricaPinPadFunctionEnum, BoricaPinPadErrorEnum),
        /// a longer field as ASCII digits
        /// </summary>
        public static long Convert(this byte[] value)
        {
            // For example, the two bytes "00" read as 0x3030 = 12336, while the six bytes "000123"
            // read as 123.
            return value.Length <= CodeLength ? Binary.Convert(value) : Ascii.Convert(value);
        }

        public static string GetString(this byte[] value) => Ascii.GetString(value);

        public static byte[] SubArray(this byte[] source, int index, int length) => Ascii.SubArray(source, index, length);

        /// <summary>
        /// This uses UTF-8, not ASCII, so non-ASCII characters keep their multi-byte form instead
        /// of becoming '?'.
        /// </summary>
        public static byte[] ConvertNotValid(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }
    }
}
