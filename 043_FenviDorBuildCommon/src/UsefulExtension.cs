/*
 * Conversion helpers for IP addresses, binary-digit strings and fixed-length byte buffers, plus a
 * SHA-256 helper. It also holds static lookup tables shared across the process. The GetHexStr
 * overloads all convert the value to bytes with BitConverter and format them through the
 * byte-array overload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Security.Cryptography;

namespace FenviDor.Build.Common
{
    /// <summary>
    /// 扩展方法.
    /// </summary>
    public static class UsefulExtension
    {
        /// <summary>
        /// 字符串转为IP.
        /// </summary>
        public static uint GetIpValue(this string ipStr)
        {
            return BitConverter.ToUInt32(IPAddress.Parse(ipStr).GetAddressBytes(), 0);
        }

        /// <summary>
        /// IP转为字符串.
        /// </summary>
        public static string GetIpStr(this uint ip)
        {
            return new IPAddress(ip).ToString();
        }

        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this byte[] value)
        {
            var hexString = string.Empty;
            // Bytes are written from the last to the first. For little-endian input this puts the
            // most significant byte first.
            for (var i = value.GetUpperBound(0); i >= value.GetLowerBound(0); i--)
            {
                var a = Convert.ToString(value[i], 2).ToUpper();
                // Each byte is left-padded to 8 binary digits and followed by a space. The ushort
                // 5 becomes "00000000 00000101 ", including the trailing space.
                a = new string('0', 8 - a.Length) + a;
                hexString += a + " ";
            }

            return hexString;
        }
         
        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this uint value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this ushort value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this byte value)
        {
            // The byte is widened to short, so the result always has two 8-digit groups, with the
            // high group all zeros.
            return GetHexStr(BitConverter.GetBytes((short)value));
        }

        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this int value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 转为二进制字符串.
        /// </summary>
        public static string GetHexStr(this short value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 转为ASCII编码.
        /// </summary>
        public static byte[] GetAsciiBytes(this string input, int length)
        {
            return input.GetBytes(length, Encoding.ASCII);
        }

        /// <summary>
        /// 指定编码.
        /// </summary>
        public static byte[] GetBytes(this string input, int length, Encoding encoding)
        {
            // If the input is shorter than length, the rest of the buffer is zero-padded; if
            // longer, it is truncated. With length 4, "AB" becomes its two encoded bytes followed
            // by two zero bytes.
            var tmpBytes = encoding.GetBytes(input);
            var bytes = new byte[length];
            // ConstrainedCopy either copies everything or leaves the destination unchanged, and
            // Math.Min keeps the copy within both arrays.
            Array.ConstrainedCopy(tmpBytes, 0, bytes, 0, Math.Min(tmpBytes.Length, length));

            return bytes;
        }

        /// <summary>
        /// 加密.
        /// </summary>
        public static byte[] Sha256Encrypt(this string input)
        {
            var sha256 = new SHA256Managed();
            // ASCIIEncoding replaces any non-ASCII character with '?', so inputs that differ only
            // in such characters hash the same. The result is always 32 bytes.
            var byteValue = new ASCIIEncoding().GetBytes(input);
            var byteHash = sha256.ComputeHash(byteValue);
            sha256.Clear();

            return byteHash;
        }

        /// <summary>
        /// These dictionaries are static, process-wide and keyed by string. They have no locking,
        /// so concurrent writers need their own synchronization.
        /// </summary>
        public static Dictionary<string,List<UsedStringTableId>> UsedStringTableDic = new Dictionary<string, List<UsedStringTableId>>();
        public static Dictionary<string, uint> OffsetValueDic = new Dictionary<string, uint>();
        public static Dictionary<string, uint> OffsetValueDic2 = new Dictionary<string, uint>();
    }
    /// <summary>
    /// Holds a pair of table ids tying a used string to its StringContent entry and its
    /// dispersed-string table entry.
    /// </summary>
    public class UsedStringTableId
    {
        /// <summary>
        /// 对应的StringContent表ID
        /// </summary>
        public uint StringContentId { get; set; }

        /// <summary>
        /// 对应的字符串集合表ID
        /// </summary>
        public uint StringDispersedId { get; set; }
    }
}
