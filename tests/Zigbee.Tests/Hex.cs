/*
 * Converts between space-separated hex text and byte arrays, so the tests can write frames by hand
 * and compare bytes as readable strings.
 */
using System;
using System.Linq;

namespace Zigbee.Tests
{
    internal static class Hex
    {
        /// <summary>"7E 01 0A" -> bytes.</summary>
        public static byte[] Bytes(string hex)
        {
            // RemoveEmptyEntries drops extra spaces, so "7E  01" still gives two bytes.
            return hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                      .Select(h => Convert.ToByte(h, 16)).ToArray();
        }

        public static string Text(byte[] bytes)
        {
            return bytes == null ? "null" : BitConverter.ToString(bytes);
        }
    }
}
