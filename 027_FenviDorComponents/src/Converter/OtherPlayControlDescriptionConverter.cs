/*
 * Formats a description for the "next" play button. It takes an address's abbreviation and the
 * same abbreviation with its last run of digits increased by one, and fills both into the format
 * string passed as ConverterParameter as {0} and {1}. A null address, an empty address, a missing
 * parameter or any parsing error gives null.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
	/// <summary>
	/// 下一个播放的按钮说明模板绑定转换
	/// ConverterParameter：模板字符串，   需要转换的文本的占位符号为{0, 1}
	/// </summary>
	public class OtherPlayControlDescriptionConverter : ValueConverter<PlayControlDescriptionConverter>
	{
		#region IValueConverter Members

		public override object Convert(object values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var resFormatString = parameter as string;
				var value = values as AddressInfo;
				if (value == null || resFormatString == null || value.IsEmpty)
				{
					return null;
				}

				var addr = value.Abbreviation;

				// The scan finds the last digit run and splits the abbreviation into prefix,
				// number and suffix. For "X12a": count = 2, the second loop stops at 0, the prefix
				// is "X", the number is 12 and the suffix is "a", giving "X13a".
				var intergerIndex = addr.Length;
				var charIndex = intergerIndex - 1;
				for (; charIndex > 0; charIndex--)
				{
					if (char.IsDigit(addr[charIndex]))
					{
						break;
					}
				}
				var count = charIndex;
				for (; charIndex >= 0; charIndex--)
				{
					if (!char.IsDigit(addr[charIndex]))
					{
						break;
					}
				}
				var prefixAbbr = addr.Substring(0, charIndex + 1);
				// If there is no digit, int.Parse fails and the catch below returns null. An
				// all-digit abbreviation such as "123" gives an empty prefix.
				var integer = int.Parse(addr.Substring(charIndex + 1, count - charIndex));
				var subfix = count + 1 < intergerIndex ? addr.Substring(count + 1, intergerIndex - count - 1) : string.Empty;
				return string.Format(resFormatString, addr, prefixAbbr + (integer + 1) + subfix);
			}
			catch (Exception)
			{
				return null;
			}
		}

		#endregion
	}
}
