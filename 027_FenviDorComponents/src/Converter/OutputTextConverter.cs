/*
 * Builds the multi-line text that describes which registers a component's output writes to.
 * values[0] and values[1] are the XY and size selection flags, and values[2] is the AddressInfo.
 * The text is empty when neither flag is set and null when there is no address.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Converter
{
	public class OutputTextConverter : ValueConverter<OutputTextConverter>
	{
		#region IMultiValueConverter Members

		public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			var isXySelected = (bool)values[0];
			var isSizeSelected = (bool)values[1];
			var address = values[2] as AddressInfo;
			if (address == null)
			{
				return null;
			}
			var result = string.Empty;
			if (isXySelected)
			{
				result += "X：" + address.Abbreviation + "，Y：" + address.GetRegAbbreviation(1U);
			}
			// When both flags are set, XY uses the first two registers (Abbreviation and
			// GetRegAbbreviation(1U)), so size moves to GetRegAbbreviation(2U) and
			// GetRegAbbreviation(3U) on a second line.
			if (isXySelected & isSizeSelected)
			{
				result += "\n";
				result += StringParser.Parse("${res:DisplaySetting_ComponentSize}").FormatWith(address.GetRegAbbreviation(2U), address.GetRegAbbreviation(3U));
			}
			else if (isSizeSelected)
			{
				// With size alone, size takes the first two registers.
				result += StringParser.Parse("${res:DisplaySetting_ComponentSize}").FormatWith(address.Abbreviation, address.GetRegAbbreviation(1U));
			}
			return result;
		}

		#endregion
	}
}
