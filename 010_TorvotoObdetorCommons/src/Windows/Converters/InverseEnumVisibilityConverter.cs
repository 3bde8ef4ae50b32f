/*
 * Hides an element, Collapsed, when the bound enum value equals the member named in the string
 * parameter, and shows it otherwise.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class InverseEnumVisibilityConverter : ValueConverter<InverseEnumVisibilityConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			if(valueText == null || value == null)
			{
				// A missing or non-string parameter, or a null value, gives UnsetValue so the
				// binding uses its fallback.
				return DependencyProperty.UnsetValue;
			}
			var type = value.GetType();
			if(!Enum.IsDefined( type, value ))
				return DependencyProperty.UnsetValue;
			return Enum.Parse( type, valueText ).Equals( value ) ? Visibility.Collapsed : Visibility.Visible;
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
