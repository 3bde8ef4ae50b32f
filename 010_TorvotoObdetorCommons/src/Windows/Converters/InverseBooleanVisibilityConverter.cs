/*
 * Maps a bool to Collapsed when true and Visible otherwise, one-way only.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	[Localizability( LocalizationCategory.NeverLocalize )]
	public sealed class InverseBooleanVisibilityConverter : ValueConverter<InverseBooleanVisibilityConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Starting from false means null and non-bool values end up Visible, the opposite of
			// BooleanVisibilityConverter's default.
			var flag = false;
			if(value is bool)
			{
				flag = (bool)value;
			}
			else if(value is bool?)
			{
				var valueFlag = (bool?)value;
				flag = valueFlag.HasValue && valueFlag.Value;
			}
			return flag ? Visibility.Collapsed : Visibility.Visible;
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			// XAML markup use shares the singleton instance.
			return Instance;
		}
	}
}
