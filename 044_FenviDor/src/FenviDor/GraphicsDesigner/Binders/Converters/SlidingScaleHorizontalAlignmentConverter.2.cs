/*
 * Chooses where a sliding chart's scale sits horizontally from three bound values: sliding type,
 * sliding direction and scale position. Only an unscaled type (None) with a Left or Right
 * direction pins the scale to the matching side. Every other combination leaves it stretched.
 * SlidingScaleVerticalAlignmentConverter does the same for the vertical axis, and
 * SlidingScaleMarginConverter supplies the matching margin.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 滑动比例缩放设置居左-用于滑动比例缩放图表的绑定转换器
    /// </summary>
    public class SlidingScaleHorizontalAlignmentConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stretch is the fallback for every case the checks below do not match.
            var result = HorizontalAlignment.Stretch;
            // If any binding source is unresolved, DoNothing keeps the target's current value
            // instead of applying Stretch.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return System.Windows.Data.Binding.DoNothing;

            // The MultiBinding must supply the values in this order, as these exact enum types, or
            // the casts throw.
            var type = (SlidingType)values[0];
            var direction = (SlidingSlidingDirection)values[1];
            var positionType = (ScalePositionType)values[2];
            if (type == SlidingType.None)
            {
                // Up and Down have no case here, so a vertical slide keeps Stretch horizontally.
                switch (direction)
                {
                    case SlidingSlidingDirection.Left:
                    case SlidingSlidingDirection.Right:
                        // Top or Bottom positions do not match either branch and also keep
                        // Stretch.
                        if (positionType == ScalePositionType.Left)
                        {
                            result = HorizontalAlignment.Left;
                        }
                        else if (positionType == ScalePositionType.Right)
                        {
                            result = HorizontalAlignment.Right;
                        }
                        break;
                }
            }
            return result;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
