/*
 * Gives true when the bound enum value differs from the member named in the string parameter, for
 * example to enable a control except in one state.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class InverseEnumBooleanConverter : ValueConverter<InverseEnumBooleanConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			if(valueText == null)
			{
				return DependencyProperty.UnsetValue;
			}
			if(value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var type = value.GetType();
			if(!Enum.IsDefined( type, value ))
			{
				// Undeclared values give UnsetValue rather than true, so flag combinations are not
				// treated as "not equal".
				return DependencyProperty.UnsetValue;
			}

			// No ConvertBack override exists, so the inherited one returns UnsetValue and the
			// binding is effectively one-way.
			return !Enum.Parse( type, valueText ).Equals( value );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
