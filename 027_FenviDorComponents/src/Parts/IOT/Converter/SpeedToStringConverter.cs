/*
 * WPF converter between SpeedType and a Chinese display label for Fast, Normal and Slow, in both
 * directions. Anything outside those three becomes null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

using FenviDor.Hmi.Address;

namespace FenviDor.Components.Parts.IOT.Converter
{
	[ValueConversion(typeof(SpeedType), typeof(string))]
	public class SpeedToStringConverter : IValueConverter
	{
		#region IValueConverter Members

		public object Convert(object value, Type targetType, object parameter,
			CultureInfo culture)
		{
			// Casts without checking, so value must be a SpeedType. An undefined enum value falls
			// to default and gives null.
			switch ((SpeedType)value)
			{
				case SpeedType.Fast:
					return "高速";
				case SpeedType.Normal:
					return "普通";
				case SpeedType.Slow:
					return "低速";
				default:
					return null;
			}
		}

		public object ConvertBack(object value, Type targetType, object parameter,
			CultureInfo culture)
		{
			// Only an exact match of one of the three labels converts back; any other text returns
			// null.
			if ((string)value == "高速")
			{
				return SpeedType.Fast;
			}
			if ((string)value == "普通")
			{
				return SpeedType.Normal;
			}
			if ((string)value == "低速")
			{
				return SpeedType.Slow;
			}
			return null;
		}

		#endregion

	}
}
