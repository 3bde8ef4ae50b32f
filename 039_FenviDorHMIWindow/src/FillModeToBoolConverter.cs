/*
 * Maps a BackgroundFillType to true when its name matches the string converter parameter, and maps
 * true back to the enum value parsed from that parameter, for radio-button style selection.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.HMI.Window
{
	public class FillModeToBoolConverter:IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (((BackgroundFillType) value).ToString()
				== (string) parameter) return true;
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if ((bool) value)
				return (BackgroundFillType) System.Enum.Parse(typeof(BackgroundFillType), (string)parameter);
			// A false value converts back to null, not to a fill type.
			return null;
		}
	}
}
