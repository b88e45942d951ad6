/*
 * Writes caption lines to the debug trace, then the frame's bytes as dash-separated hex, or an
 * empty line for null data.
 */
using System;
using System.Diagnostics;

namespace Common.Helpers
{
    public static class DebugHelper
    {
        /// <summary>
        /// Traces a frame with its captions
        /// </summary>
        public static void Print(byte[] data, params string[] lines)
        {
            foreach (var line in lines)
            {
                Debug.WriteLine(line);
            }

            Debug.WriteLine(data == null ? string.Empty : BitConverter.ToString(data));
        }
    }
}
