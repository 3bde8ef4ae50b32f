/*
 * Binds a pair of radio buttons to a CursorMoveType. Each button's ConverterParameter names the
 * enum member it stands for.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
	public class RadioButtonConverterSelectConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Compares the enum member name to the parameter text, so the parameter must match the
			// name exactly, for example "Flow".
			if (((CursorMoveType)value).ToString() == parameter.ToString())
			{
				return true;
			}
			return false;
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			var result = (bool?)value;
			if (parameter.ToString() == "Flow" && result.Value)
			{
				return CursorMoveType.Flow;
			}
			if (parameter.ToString() == "Fixed" && result.Value)
			{
				return CursorMoveType.Fixed;
			}
			// An unchecked button returns UnsetValue, so clearing one button never writes a value.
			// Only the button being checked sets the property.
			return DependencyProperty.UnsetValue;
		}
	}
}
