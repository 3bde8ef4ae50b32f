/*
 * Picks the HorizontalAlignment of a sliding scale from three bound values: sliding type, slide
 * direction and scale position, in that order. Any unset source returns Binding.DoNothing, so the
 * target keeps its current value. Conversion is one-way.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class SlidingScaleHorizontalAlignmentConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			if (values.Any(t => t == DependencyProperty.UnsetValue)) return Binding.DoNothing;
			var value = HorizontalAlignment.Stretch;

			// The casts assume the bindings supply exactly these enum types in this order; any
			// other type throws InvalidCastException.
			var slidingType = (SlidingType)values[0];
			var direction = (SlidingSlidingDirection)values[1];
			var scalePosition = (ScalePositionType)values[2];
			// Only a vertical slider pins its scale to a side. Every other combination, including
			// an Up or Down position, stays stretched.
			if (slidingType == SlidingType.Sliding)
			{
				// Example: Sliding, Bottom, Right gives Right, but Sliding, Left, Left gives
				// Stretch because Left is a horizontal direction.
				if (direction == SlidingSlidingDirection.Top || direction == SlidingSlidingDirection.Bottom)
				{
					if (scalePosition == ScalePositionType.Left) value = HorizontalAlignment.Left;
					else if (scalePosition == ScalePositionType.Right) value = HorizontalAlignment.Right;
				}
			}
			return value;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
