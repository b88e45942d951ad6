/*
 * Turns raw Kaspi POS reply bytes into the model types. Status and Payment decode the bytes as
 * UTF-8, and any failure returns null. Error returns "" instead.
 */
using Common;
using Common.Helpers;
using PinPadService.Interfaces;
using System.Text;
using System.Linq;
using System.Text.Json;
using System;
using PinPadService.Models.KaspiPOS;

namespace PinPadService.Models.KaspiPOS
{
    static class QueryJSONKaspiPOSResult
    {
        internal static KaspiPOSModelRes.Status? DeserializeStatus(byte[] response)
        {
            var json = Encoding.UTF8.GetString(response);
            try
            {
                // A literal JSON null also returns null, so callers must check for null either
                // way.
                return JsonSerializer.Deserialize<KaspiPOSModelRes.Status>(json);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads hex in pairs: "0aff" gives {0x0A, 0xFF}. Odd-length input throws at the last
        /// Substring.
        /// </summary>
        public static byte[] StringToByteArray(string hex) {
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        internal static KaspiPOSModelRes.Payment? DeserializePayment(byte[] response)
        {
            var json = Encoding.UTF8.GetString(response);
            try
            {
                return JsonSerializer.Deserialize<KaspiPOSModelRes.Payment>(json);
            }
            catch
            {
                return null;
            }
        }

        internal static string? DeserializeError(byte[] responce)
        {
            string responseString =  CharacterSet.MessageASCIWithSpace(responce.ByteArrayToStringHEX());
            try
            {
                // Deserializes straight from the bytes as UTF-8. A body without "message" returns
                // null, not "".
                KaspiPOSModelRes.Error result = JsonSerializer.Deserialize<KaspiPOSModelRes.Error>(responce);
                return result.message;
            }
            catch
            {
                return "";
            }
        }
    }
}
