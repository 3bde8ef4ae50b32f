/*
 * Shows an element only when the bound enum value equals the member named by the string parameter,
 * otherwise Hidden, which unlike Collapsed keeps its layout space.
 */
using System;
using System.Globalization;
using System.Windows;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class EnumHiddenVisibilityConverter : ValueConverter<EnumHiddenVisibilityConverter>
	{

		public override object Convert( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			// A missing or non-string parameter, or a null value, gives UnsetValue so the binding
			// falls back to its default.
			if(valueText == null || value == null)
			{
				return DependencyProperty.UnsetValue;
			}
			var type = value.GetType();
			if(!Enum.IsDefined( type, value ))
				return DependencyProperty.UnsetValue;
			return Enum.Parse( type, valueText ).Equals( value ) ? Visibility.Visible : Visibility.Hidden;
		}

		public override object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
		{
			var valueText = parameter as string;
			// Only Visible maps back, to the named member; Hidden or anything else gives
			// UnsetValue and leaves the source unchanged.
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
