/*
 * Expands an AddressInfo's abbreviation into a four-register range and inserts it into the format
 * string passed as the converter parameter, returning null for a missing value or parameter, an
 * empty address, or any failure while parsing.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Models.HMI;
using System;
using System.Globalization;
using System.Windows.Markup;

namespace FenviDor.HMIWizard.Converter
{
	public class RegisterBackedIPDescriptionConverter : ValueConverter<RegisterBackedIPDescriptionConverter>
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var formatString = parameter as string;
				var addressInfo = value as AddressInfo;
				if (addressInfo == null || formatString == null || addressInfo.IsEmpty)
				{
					return null;
				}
				/* 反解析实例地址ID,例如KW1028,解析出IP地址:KW1028~KW1031 */
				var address = addressInfo.Abbreviation;
				int digitEndIndex = address.Length - 1;
				// Skips trailing non-digits, then walks back over the digit run; for KW1028 this
				// gives prefix KW, number 1028 and an empty suffix, so the range is KW1028~KW1031.
				while (digitEndIndex > 0 && Char.IsDigit(address[digitEndIndex]) == false)
				{
					digitEndIndex--;
				}
				int numberEndIndex = digitEndIndex;
				while (digitEndIndex >= 0 && Char.IsDigit(address[digitEndIndex]))
				{
					digitEndIndex--;
				}
				var prefix = address.Substring(0, digitEndIndex + 1);
				int shortAddress = int.Parse(address.Substring(digitEndIndex + 1, numberEndIndex - digitEndIndex));
				var suffix = numberEndIndex + 1 < address.Length ? address.Substring(numberEndIndex + 1, address.Length - numberEndIndex - 1) : string.Empty;
				var translatedAddress = address + "~" + prefix + (shortAddress + 3) + suffix;
				return string.Format(formatString, translatedAddress);
			}
			catch (Exception) { }
			return null;
		}
	}
}
