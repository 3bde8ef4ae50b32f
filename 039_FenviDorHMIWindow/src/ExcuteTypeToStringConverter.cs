/*
 * Turns an HMIWindowExecuteType into a localized display label by resolving a ${res:...} resource
 * key through StringParser; the conversion runs one way only.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Window;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Window
{
	public class ExcuteTypeToStringConverter:IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Each of the four execute types BitSetting, WordSetting, ExcuteMacro and SwitchPage
			// maps to its own resource key. Any other value yields an empty string rather than an
			// exception.
			switch ((HMIWindowExecuteType) value)
			{
				case HMIWindowExecuteType.BitSetting:
					return StringParser.Parse("${res:FenviDor.HMI.Window.ExcuteTypeToStringConverter.SettingBit}");
				case HMIWindowExecuteType.WordSetting:
					return StringParser.Parse("${res:FenviDor.HMI.Window.ExcuteTypeToStringConverter.SettingConstant}");
				case HMIWindowExecuteType.ExcuteMacro:
					return StringParser.Parse("${res:FenviDor.HMI.Window.ExcuteTypeToStringConverter.ExecuteMacro}");
				case HMIWindowExecuteType.SwitchPage:
					return StringParser.Parse("${res:FenviDor.HMI.Window.ExcuteTypeToStringConverter.FormFeed}");
				default:
					return "";
			}
		}
	
		#region IValueConverter Implementation
		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Converting back is not supported, so this converter fits only one-way bindings.
			throw new NotImplementedException();
		}

		#endregion
	}
}
