/*
 * Binds an enum property to a bool, true when the value equals the enum member named in the
 * parameter, which suits a group of radio buttons.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class EnumBooleanConverter : ValueConverter<EnumBooleanConverter>
	{
		public EnumBooleanConverter()
		{
		}

		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// The parameter is read through ToString, so it must be given, for example "Red" for a
			// Color value.
			var valueText = parameter.ToString();
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var type = value.GetType();
			// Values not defined on the enum, such as undeclared flag combinations, give
			// UnsetValue instead of false.
			if(!Enum.IsDefined( type, value ))
			{
				return DependencyProperty.UnsetValue;
			}

			return Enum.Parse( type, valueText ).Equals( value );
		}

		public override object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter.ToString();
			// Only true writes back; a false from an unchecked button gives UnsetValue, so the
			// source keeps the member chosen by the checked one.
			if(!true.Equals( value ))
			{
				return DependencyProperty.UnsetValue;
			}
			return Enum.Parse( targetType, valueText );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
