namespace FenviDor.Build.Common
{
    using System;
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// 常用的扩展方法
    /// </summary>
    public static class UsefulExtension
    {
        /// <summary>
        /// 获取IP地址值
        /// </summary>
        /// <param name="ipStr"></param>
        /// <returns></returns>
        public static uint GetIpValue(this string ipStr)
        {
            return BitConverter.ToUInt32((IPAddress.Parse(ipStr)).GetAddressBytes(), 0);
        }

        /// <summary>
        /// 获取IP地址字符串
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static string GetIpStr(this uint ip)
        {
            // This is the inverse of GetIpValue on the same machine, since IPAddress(long) takes
            // the value in that same byte layout.
            return new IPAddress(ip).ToString();
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this byte[] value)
        {
            string result = string.Empty;
            for (int i = value.GetUpperBound(0); i >= value.GetLowerBound(0); i--)
            {
                string str = Convert.ToString(value[i], 2).ToUpper();
                str = new string('0', 8 - str.Length) + str;
                result = result + str + " ";
            }

            return result;
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this uint value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this ushort value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this byte value)
        {
            // Widening to short means a single byte prints as two groups: 16 digits, with the high
            // group all zeros.
            return GetHexStr(BitConverter.GetBytes((short)value));
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this int value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 获取二进制表示的字符串
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetHexStr(this short value)
        {
            return GetHexStr(BitConverter.GetBytes(value));
        }

        /// <summary>
        /// 获取Ascii字节数组
        /// </summary>
        /// <param name="input"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static byte[] GetAsciiBytes(this string input, int length)
        {
            return input.GetBytes(length, Encoding.ASCII);
        }

        /// <summary>
        /// 获取编码后字节数组
        /// </summary>
        /// <param name="input"></param>
        /// <param name="length"></param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        public static byte[] GetBytes(this string input, int length, Encoding encoding)
        {
            // Pads with zero bytes up to length. If the encoded text is longer than length, it is
            // cut to length.
            byte[] data = encoding.GetBytes(input);
            byte[] result = new byte[length];
            Array.ConstrainedCopy(data, 0, result, 0, Math.Min(data.Length, length));
            return result;
        }

        /// <summary>
        /// 进行Sha256加密
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static byte[] Sha256Encrypt(this string input)
        {
            var sha256 = new SHA256Managed();
            var enc = new ASCIIEncoding();
            // Non-ASCII characters become '?' before hashing, so different strings can produce the
            // same hash.
            byte[] array = enc.GetBytes(input);
            byte[] hash = sha256.ComputeHash(array);
            sha256.Clear();
            return hash;
        }
    }
}
