using System;
using System.Linq;
using System.Text;

namespace Common.Helpers
{
    public static class CharacterSet
    {
        /// <summary>
        /// ASCII text of a hex string, control characters left out
        /// </summary>
        public static string MessageASCI(string hex)
        {
            return new string(Decode(hex).Where(c => !char.IsControl(c)).ToArray());
        }

        /// <summary>
        /// ASCII text of a hex string, control characters given as spaces
        /// </summary>
        public static string MessageASCIWithSpace(string hex)
        {
            return new string(Decode(hex).Select(c => char.IsControl(c) ? ' ' : c).ToArray());
        }

        private static char[] Decode(string hex)
        {
            return Enumerable.Range(0, hex.Length / 2).Select(i => (char)Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
        }
    }

    public static class ByteArrayExtensions
    {
        public static string ByteArrayToStringHEX(this byte[] data)
        {
            var hex = new StringBuilder(data.Length * 2);
            foreach (var b in data)
            {
                hex.Append(b.ToString("X2"));
            }

            return hex.ToString();
        }
    }
}
