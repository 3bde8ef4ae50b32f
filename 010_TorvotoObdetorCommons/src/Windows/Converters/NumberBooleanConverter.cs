using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	/// <summary>
	/// Binds a radio-button style bool to one value of a number member; the parameter is that value, as
	/// EnumBooleanConverter's parameter names an enum member.
	/// </summary>
	public class NumberBooleanConverter : ValueConverter<NumberBooleanConverter>
	{
		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			if(value == null || parameter == null)
			{
				return DependencyProperty.UnsetValue;
			}
			return System.Convert.ToString( value, CultureInfo.InvariantCulture ) == parameter.ToString();
		}

		public override object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			// Only true writes back, so clearing an option leaves the source unchanged.
			if(!true.Equals( value ) || parameter == null)
			{
				return DependencyProperty.UnsetValue;
			}
			return System.Convert.ChangeType( parameter.ToString(), Nullable.GetUnderlyingType( targetType ) ?? targetType, CultureInfo.InvariantCulture );
		}

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return Instance;
		}
	}
}
