/*
 * Maps a bool to Visible or Collapsed, one-way only, since ConvertBack is inherited and yields
 * UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	[Localizability( LocalizationCategory.NeverLocalize )]
	public sealed class BooleanVisibilityConverter : ValueConverter<BooleanVisibilityConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Defaults to false, so null and any non-bool value, such as a string "True", produce
			// Collapsed rather than throwing.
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
			return flag ? Visibility.Visible : Visibility.Collapsed;
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			// XAML markup use gets the shared singleton rather than a new converter.
			return Instance;
		}
	}
}
