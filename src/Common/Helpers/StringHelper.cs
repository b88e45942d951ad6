/*
 * A random GUID string, and a decimal formatted with two places and a dot, for example 12.5
 * becomes "12.50".
 */
using System;
using System.Globalization;

namespace Common.Helpers
{
    public static class StringHelper
    {
        public static string GenerateRandomMaskedText()
        {
            return Guid.NewGuid().ToString();
        }

        public static string numStrFormat(decimal value)
        {
            return value.ToString("0.00", CultureInfo.InvariantCulture);
        }
    }
}
