/*
 * Computes the Margin of a sliding scale from seven bound values in fixed order: sliding type,
 * direction, scale position, radius, attached flag, content width and content height. A Top or
 * Bottom slide offsets the scale on its left or right side, and a Left or Right slide offsets it
 * on its top or bottom. An attached scale is also inset at both ends along the slide axis.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class SlidingScaleMarginConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Starts at zero on every side, which is also what any type other than Sliding
			// returns.
			var value = default(Thickness);
			if (values.Any(t => t == DependencyProperty.UnsetValue)) return Binding.DoNothing;
			var slidingType = (SlidingType)values[0];
			var direction = (SlidingSlidingDirection)values[1];
			var scalePosition = (ScalePositionType)values[2];
			var radius = (int)values[3];
			var isAttached = (bool)values[4];
			var contentWidth = (double)values[5];
			var contentHeight = (double)values[6];
			// offset is 1 minus radius, so radius 5 gives a margin of -4 on the chosen side.
			var offset = 0 - radius + 1;
			if (slidingType == SlidingType.Sliding)
			{
				if (direction == SlidingSlidingDirection.Top || direction == SlidingSlidingDirection.Bottom)
				{
					if (scalePosition == ScalePositionType.Left) { value.Left = offset; }
					else if (scalePosition == ScalePositionType.Right) { value.Right = offset; }
					if (isAttached)
					{
						// Example: contentHeight 40 sets both Top and Bottom to 20.
						value.Top = contentHeight / 2d;
						value.Bottom = value.Top;
					}
				}
				else if (direction == SlidingSlidingDirection.Left || direction == SlidingSlidingDirection.Right)
				{
					if (scalePosition == ScalePositionType.Up) { value.Top = offset; }
					else if (scalePosition == ScalePositionType.Down) { value.Bottom = offset; }
					if (isAttached)
					{
						value.Left = contentWidth / 2d;
						value.Right = value.Left;
					}
				}
				else
				{
					// Only a Sliding type whose direction is none of the four listed values
					// reaches this line and throws.
					throw new ArgumentOutOfRangeException();
				}
			}
			return value.Round();
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
