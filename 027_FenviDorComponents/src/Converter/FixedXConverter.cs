/*
 * Turns a shape's top edge, width and rotate position into the integer X of its anchor point, and
 * turns an edited X back into a new left edge. Convert stores the width and position in two
 * fields. ConvertBack reads them, so a write-back depends on the most recent Convert made on the
 * same instance.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components.Converter
{
	public class FixedXConverter : IMultiValueConverter
	{
		private double _lastWidth;
		private RotatePositionType _lastRotatePositionType;

		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Missing or unset input returns UnsetValue before the cached fields change, so the
			// cache keeps its earlier values.
			if (values[0] == null || values[0] == DependencyProperty.UnsetValue || values[1] == null || values[1] == DependencyProperty.UnsetValue || values[2] == null || values[2] == DependencyProperty.UnsetValue)
			{
				return DependencyProperty.UnsetValue;
			}
			var left = (double)values[0];
			_lastWidth = (double)values[1];
			_lastRotatePositionType = (RotatePositionType)values[2];
			switch (_lastRotatePositionType)
			{
				case RotatePositionType.LeftTop:
				case RotatePositionType.LeftCenter:
				case RotatePositionType.LeftBottom:
					return (int)(left);
				case RotatePositionType.CenterTop:
				case RotatePositionType.Center:
				case RotatePositionType.CenterBottom:
					// Example: left 10.7, width 41 and Center give (int)(10.7 + 20.5) = 31,
					// because the cast truncates toward zero.
					return (int)(left + _lastWidth / 2);
				case RotatePositionType.RightTop:
				case RotatePositionType.RightCenter:
				case RotatePositionType.RightBottom:
					return (int)(left + _lastWidth);
				default:
					return DependencyProperty.UnsetValue;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			// Only slot 0 (left) is written back. Width and position stay Binding.DoNothing, and a
			// null value leaves all three unchanged.
			var backValues = new object[] { Binding.DoNothing, Binding.DoNothing, Binding.DoNothing };
			if (value != null)
			{
				var result = (int)value;
				switch (_lastRotatePositionType)
				{
					case RotatePositionType.LeftTop:
					case RotatePositionType.LeftCenter:
					case RotatePositionType.LeftBottom:
						backValues[0] = result;
						break;
					case RotatePositionType.CenterTop:
					case RotatePositionType.Center:
					case RotatePositionType.CenterBottom:
						// Undoes the centre offset: 31 with a cached width of 41 gives 10.5, so
						// the fraction lost in Convert is not restored.
						backValues[0] = result - _lastWidth / 2;
						break;
					case RotatePositionType.RightTop:
					case RotatePositionType.RightCenter:
					case RotatePositionType.RightBottom:
						backValues[0] = result - _lastWidth;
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
