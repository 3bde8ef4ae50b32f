using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
	public class SlidingScaleVerticalAlignmentConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// An unresolved source leaves the target unchanged instead of failing on the casts.
			if (values.Any(t => t == DependencyProperty.UnsetValue)) return Binding.DoNothing;
			var value = VerticalAlignment.Stretch;
			var slidingType = (SlidingType)values[0];
			var direction = (SlidingSlidingDirection)values[1];
			var scalePosition = (ScalePositionType)values[2];
			if (slidingType == SlidingType.Sliding)
			{
				// Only a horizontal slider pins its scale to Up or Down (top or bottom). A Left or Right
				// position and all other cases stay stretched.
				if (direction == SlidingSlidingDirection.Left || direction == SlidingSlidingDirection.Right)
				{
					if (scalePosition == ScalePositionType.Up) value = VerticalAlignment.Top;
					else if (scalePosition == ScalePositionType.Down) value = VerticalAlignment.Bottom;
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
