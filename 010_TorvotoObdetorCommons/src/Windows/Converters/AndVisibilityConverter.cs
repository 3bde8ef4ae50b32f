/*
 * Turns several bound values into one Visibility, Visible only when every value is a boxed true.
 * Any non-bool or null entry counts as false, and an empty array gives Visible.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class AndVisibilityConverter : ValueConverter<AndVisibilityConverter>
	{
		public override object MultiConvert( object[] values, Type targetType, object parameter, CultureInfo culture )
		{
			return values.All( x => x is bool && (bool)x ) ? Visibility.Visible : Visibility.Collapsed;
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			// Returning the shared singleton means every XAML use of this markup extension reuses
			// one converter instance.
			return Instance;
		}
	}
}
