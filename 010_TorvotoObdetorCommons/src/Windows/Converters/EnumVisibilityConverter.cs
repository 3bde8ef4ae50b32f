/*
 * Shows an element only when the bound enum value equals the member named in the string parameter,
 * otherwise Collapsed. Unlike its sibling converters, a missing parameter, null value or undefined
 * value also gives Collapsed instead of UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class EnumVisibilityConverter : ValueConverter<EnumVisibilityConverter>
	{
		
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			if(valueText == null)
			{
				return Visibility.Collapsed;
			}
			if(value == null)
			{
				return Visibility.Collapsed;
			}
			var type = value.GetType();
			// Undeclared values, such as flag combinations, count as no match and collapse.
			if(!Enum.IsDefined( type, value ))
			{
				return Visibility.Collapsed;
			}
			if(Enum.Parse( type, valueText ).Equals( value ))
			{
				return Visibility.Visible;
			}
			return Visibility.Collapsed;
		}

		public override object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			if(valueText == null)
			{
				return Visibility.Collapsed;
			}
			if(value == null)
			{
				return Visibility.Collapsed;
			}
			// Unwrapping Nullable lets a nullable enum property take the parsed member, which
			// Enum.Parse could not build for the Nullable type itself.
			var type = Nullable.GetUnderlyingType( targetType ) ?? targetType;
			if(Visibility.Visible.Equals( value ))
			{
				return Enum.Parse( type, valueText );
			}
			// Any state other than Visible leaves the source unchanged.
			return DependencyProperty.UnsetValue;
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
