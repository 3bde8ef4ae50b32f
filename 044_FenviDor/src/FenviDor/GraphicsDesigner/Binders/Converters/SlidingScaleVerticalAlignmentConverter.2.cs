/*
 * Chooses where a sliding chart's scale sits vertically from the bound sliding type, sliding
 * direction and scale position. Only an unscaled type (None) with an Up or Down direction aligns
 * the scale to the top or bottom edge named by the position. Every other combination leaves it
 * stretched. It mirrors SlidingScaleHorizontalAlignmentConverter, which handles Left and Right.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 滑动比例缩放设置居上-用于滑动比例缩放图表的绑定转换器
    /// </summary>
    public class SlidingScaleVerticalAlignmentConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stretch is returned whenever the type, direction or position checks below do not
            // match.
            var result = VerticalAlignment.Stretch;
            // An unresolved source returns DoNothing, so the target keeps its current alignment.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return System.Windows.Data.Binding.DoNothing;
            // The values must arrive in this order and as these enum types, otherwise the unboxing
            // casts throw.
            var type = (SlidingType)values[0];
            var direction = (SlidingSlidingDirection)values[1];
            var positionType = (ScalePositionType)values[2];
            if (type == SlidingType.None)
            {
                // Left and Right directions have no case here and keep Stretch vertically.
                switch (direction)
                {
                    case SlidingSlidingDirection.Up:
                    case SlidingSlidingDirection.Down:
                        {
                            // Left or Right positions match neither branch and leave Stretch in
                            // place.
                            if (positionType == ScalePositionType.Top)
                            {
                                result = VerticalAlignment.Top;
                            }
                            else if (positionType == ScalePositionType.Bottom)
                            {
                                result = VerticalAlignment.Bottom;
                            }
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
