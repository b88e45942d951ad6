/*
 * Turns up to four bytes into an int, padding shorter arrays with trailing zero bytes; {01,02}
 * gives 513 on little-endian hardware.
 */
using Common.Helpers;
using PinPadService.Borica.Extentions;
using System;

namespace PinPadService.Extentions.Ingenico
{
    static class ConvertToByteArrayExtentions
    {
        internal static int Convert(this byte[] array)
        {
            while (array.Length < 4)
            {
                array = array.Merge(new byte[1]);
            }
            return BitConverter.ToInt32(array, 0);
        }
    }
}
