/*
 * Converts an HMIWindowExecuteType to a bool for radio-button style binding: it returns true when
 * the enum's name equals the string parameter, and a checked value converts back to the enum
 * parsed from that parameter.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Window;

namespace FenviDor.HMI.Window
{
	public class ExcuteTypeToBoolConverter:IValueConverter
	{
	
		#region IValueConverter Implementation

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (((HMIWindowExecuteType)value).ToString()
				== (string)parameter)
				return true;
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// For example, true with parameter "SwitchPage" gives HMIWindowExecuteType.SwitchPage,
			// while false gives null and no execute type.
			if ((bool)value)
				return (HMIWindowExecuteType)System.Enum.Parse(
					typeof (HMIWindowExecuteType), (string)parameter);
			return null;
		}
    	
		#endregion
	}
}
