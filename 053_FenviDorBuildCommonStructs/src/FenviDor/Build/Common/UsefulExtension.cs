/*
 * Offers helpers for IP conversion, binary dumps of numbers, fixed-length encoded strings and
 * SHA-256, plus static dictionaries shared across the process.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace FenviDor.Build.Common {
    public static class UsefulExtension {
        public static UInt32 GetIpValue(this string ipStr) {
            var ip = IPAddress.Parse(ipStr);
            // Reads the first four address bytes in host byte order, so on a little-endian machine
            // GetIpStr turns the result back into the same text. A malformed string throws
            // FormatException.
            return BitConverter.ToUInt32(ip.GetAddressBytes(), 0);
        }

        public static string GetIpStr(this UInt32 ip) {
            var ipObj = new IPAddress(ip);
            return ipObj.ToString();
        }

        /// <summary>
        /// Builds eight-digit binary groups, last array element first, each followed by a space. On
        /// a little-endian machine this shows the most significant byte first.
        /// </summary>
        public static string GetHexStr(this byte[] value) {
            string resStr = string.Empty;
            for (int i = value.GetUpperBound(0); i >= value.GetLowerBound(0); i--) {
                var bufStr = Convert.ToString(value[i], 2).ToUpper();
                bufStr = new string('0', 8 - bufStr.Length) + bufStr;
                resStr += (bufStr + " ");
            }
            return resStr;
        }

        public static string GetHexStr(this UInt32 value) {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        public static string GetHexStr(this UInt16 value) {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// The byte widens to Int16 for BitConverter.GetBytes, so the result holds two groups. For
        /// example, 5 gives 00000000 00000101 followed by a space.
        /// </summary>
        public static string GetHexStr(this byte value) {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        public static string GetHexStr(this Int32 value) {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        public static string GetHexStr(this Int16 value) {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        public static byte[] GetAsciiBytes(this string input, int length) {
            return input.GetBytes(length, Encoding.ASCII);
        }
        /// <summary>
        /// Pads to length with zeros. If the encoded input is longer, it is cut to length, and
        /// nothing guarantees a terminating zero.
        /// </summary>
        public static byte[] GetBytes(this string input, int length, Encoding encoding) {
            var inputBytes = encoding.GetBytes(input);
            var bytes = new byte[length];
            Array.ConstrainedCopy(inputBytes, 0, bytes, 0, Math.Min(inputBytes.Length, length));
            return bytes;
        }

        public static byte[] Sha256Encrypt(this string input) {
            var sha256 = new SHA256Managed();

            // Non-ASCII characters encode as '?' before hashing. The digest is always 32 bytes.
            var bytes = new ASCIIEncoding().GetBytes(input);
            var result = sha256.ComputeHash(bytes);
            sha256.Clear();
            return result;
        }

        /// <summary>
        /// These static dictionaries persist for the whole process, and nothing in this class
        /// clears or locks them.
        /// </summary>
        public static Dictionary<string, List<UsedStringTableId>> UsedStringTableDic = new Dictionary<string, List<UsedStringTableId>>();

        public static Dictionary<string, UInt32> OffsetValueDic = new Dictionary<string, UInt32>();
        public static Dictionary<string, UInt32> OffsetValueDic2 = new Dictionary<string, UInt32>();
 
    }
}
