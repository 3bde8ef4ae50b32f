/*
 * Turns a shape's top edge, height and rotate position into the integer Y of its anchor point, and
 * turns an edited Y back into a new top edge. Convert caches height and position in fields that
 * ConvertBack later reads, so the reverse mapping uses whatever the last Convert on this instance
 * saw.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components.Converter
{
	public class FixedYConverter : IMultiValueConverter
	{
		private double _lastHeight;
		private RotatePositionType _lastRotatePositionType;

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// If any of the three inputs is null or unset, the result is UnsetValue and the cached
			// height and position are left as they were.
			if (values[0] == null || values[0] == DependencyProperty.UnsetValue || values[1] == null || values[1] == DependencyProperty.UnsetValue || values[2] == null || values[2] == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}
			var top = (double)values[0];
			_lastHeight = (double)values[1];
			_lastRotatePositionType = (RotatePositionType)values[2];
			switch (_lastRotatePositionType)
			{
				case RotatePositionType.LeftTop:
				case RotatePositionType.CenterTop:
				case RotatePositionType.RightTop:
					return (int)(top);
				case RotatePositionType.LeftCenter:
				case RotatePositionType.Center:
				case RotatePositionType.RightCenter:
					return (int)(top + _lastHeight / 2);
				case RotatePositionType.LeftBottom:
				case RotatePositionType.CenterBottom:
				case RotatePositionType.RightBottom:
					// Example: top 5.9 and height 20 with a bottom position give (int)(25.9) = 25.
					return (int)(top + _lastHeight);
				default:
					return DependencyProperty.UnsetValue;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only slot 0, the top value, receives a result. Height and position are never pushed
			// back.
			var backValues = new object[] { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
			if (value != null)
			{
				var result = (int)value;
				switch (_lastRotatePositionType)
				{
					case RotatePositionType.LeftTop:
					case RotatePositionType.CenterTop:
					case RotatePositionType.RightTop:
						backValues[0] = result;
						break;
					case RotatePositionType.LeftCenter:
					case RotatePositionType.Center:
					case RotatePositionType.RightCenter:
						backValues[0] = result - _lastHeight / 2;
						break;
					case RotatePositionType.LeftBottom:
					case RotatePositionType.CenterBottom:
					case RotatePositionType.RightBottom:
						// Reverses the bottom offset: 25 with cached height 20 yields 5, and the
						// value must arrive as a boxed int for the cast above.
						backValues[0] = result - _lastHeight;
						break;
					default:
						backValues[0] = Binding.DoNothing;
						break;
				}
			}
			return backValues;
		}
	}
}
