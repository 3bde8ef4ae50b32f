using System;
using System.Text;
using System.Net;
using System.Security.Cryptography;

namespace FenviDor.Build.Common
{
	public static class UsefulExtension
	{
		public static uint GetIpValue(this string ipStr)
		{
			return BitConverter.ToUInt32(IPAddress.Parse(ipStr).GetAddressBytes(), 0);
		}
		
		public static string GetIpStr(this uint ip)
		{
			return new IPAddress(ip).ToString();
		}
		
		public static string GetHexStr(this byte[] value)
		{
			string result = string.Empty;
			// Walks from the last byte, so little-endian values print most significant byte first,
			// each padded to eight bits with a trailing space.
			for (int index = value.GetUpperBound(0); index >= value.GetLowerBound(0); index--)
			{
				string bits = Convert.ToString(value[index], 2).ToUpper();
				bits = new string('0', 8 - bits.Length) + bits;
				result = result + bits + " ";
			}
			return result;
		}
		
		public static string GetHexStr(this uint value)
		{
			return BitConverter.GetBytes(value).GetHexStr();
		}
		
		public static string GetHexStr(this ushort value)
		{
			return BitConverter.GetBytes(value).GetHexStr();
		}
		
		public static string GetHexStr(this byte value)
		{
			// Widened to short, so output has two groups, the first always zeros.
			return BitConverter.GetBytes((short)value).GetHexStr();
		}
		
		public static string GetHexStr(this int value)
		{
			return BitConverter.GetBytes(value).GetHexStr();
		}
		
		public static string GetHexStr(this short value)
		{
			return BitConverter.GetBytes(value).GetHexStr();
		}
		
		public static byte[] GetAsciiBytes(this string input, int length)
		{
			return input.GetBytes(length, Encoding.ASCII);
		}
		
		public static byte[] GetBytes(this string input, int length, Encoding encoding)
		{
			byte[] array = encoding.GetBytes(input);
			byte[] array2 = new byte[length];
			// Input longer than length is cut to length; shorter input is zero-padded, with no
			// terminator guaranteed.
			Array.ConstrainedCopy(array, 0, array2, 0, Math.Min(array.Length, length));
			return array2;
		}
		
		public static byte[] Sha256Encrypt(this string input)
		{
			SHA256Managed sha256Managed = new SHA256Managed();
			// Non-ASCII characters become '?' before hashing, so different strings can share a
			// hash.
			byte[] bytes = new ASCIIEncoding().GetBytes(input);
			byte[] result = sha256Managed.ComputeHash(bytes);
			sha256Managed.Clear();
			return result;
		}
	}
}
