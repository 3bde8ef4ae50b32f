/*
 * Fades an element by the bound enum value: a boxed int 1 when the value equals the member named
 * in the string parameter, 0 otherwise.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class EnumOpacityConverter : ValueConverter<EnumOpacityConverter>
	{

		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			// A non-string parameter or a null value gives UnsetValue rather than an opacity.
			if(valueText == null || value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var type = value.GetType();
			if(!Enum.IsDefined( type, value ))
				return DependencyProperty.UnsetValue;
			// Enum.Parse takes the parameter as a member name; with parameter "Open" and value
			// Open the result is 1, with value Closed it is 0.
			return Enum.Parse( type, valueText ).Equals( value ) ? 1 : 0;
		}

		public override object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			if(valueText == null || !Visibility.Visible.Equals( value ))
				return DependencyProperty.UnsetValue;
			return Enum.Parse( targetType, valueText );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
