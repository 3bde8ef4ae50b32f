/*
 * Builds the margin that shifts a sliding chart's scale, from seven bound values. The side the
 * scale sits on gets a negative offset taken from the scale value. For a horizontal slide it can
 * also split the vertical offset between top and bottom, and for a vertical slide it can split the
 * horizontal offset between left and right. Any type other than None returns an all-zero
 * Thickness.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// 滑动比例缩放设置边距-用于滑动比例缩放图表的绑定转换器
    /// </summary>
    public class SlidingScaleMarginConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The default Thickness is all zero, so types other than None and unmatched positions
            // produce no margin.
            var result = new Thickness();
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return System.Windows.Data.Binding.DoNothing;

            var type = (SlidingType)values[0];
            var direction = (SlidingSlidingDirection)values[1];
            var positionType = (ScalePositionType)values[2];
            // Unboxing needs the exact types: values[3] must be an int, values[4] a bool and
            // values[5] and values[6] doubles, or an InvalidCastException follows.
            var scale = (int)values[3];
            bool isScalePositionOffset = (bool)values[4];
            double xOffset = (double)values[5];
            double yOffset = (double)values[6];
            // The scale side is pulled back by one less than the scale. For example, a scale of 3
            // gives an offset of -2, and a scale of 1 gives 0.
            var offset = -scale + 1;
            if (type == SlidingType.None)
            {
                switch (direction)
                {
                    case SlidingSlidingDirection.Left:
                    case SlidingSlidingDirection.Right:
                        if (positionType == ScalePositionType.Left)
                        {
                            result.Left = offset;
                        }
                        else if (positionType == ScalePositionType.Right)
                        {
                            result.Right = offset;
                        }

                        // The y offset is split evenly, so a yOffset of 10 gives Top 5 and Bottom
                        // 5.
                        if (isScalePositionOffset)
                        {
                            result.Top = yOffset / 2;
                            result.Bottom = result.Top;
                        }
                        break;

                    case SlidingSlidingDirection.Up:
                    case SlidingSlidingDirection.Down:
                        if (positionType == ScalePositionType.Top)
                        {
                            result.Top = offset;
                        }
                        else if (positionType == ScalePositionType.Bottom)
                        {
                            result.Bottom = offset;
                        }

                        // Here the x offset is halved between Left and Right in the same way.
                        if (isScalePositionOffset)
                        {
                            result.Left = xOffset / 2;
                            result.Right = result.Left;
                        }
                        break;

                    // With type None, any direction other than the four handled ones throws
                    // instead of returning a margin.
                    default:
                        throw new ArgumentOutOfRangeException();

                }
            }
            // Every path that reaches here passes through the Round extension from
            // Torvoto.Presentation before being returned.
            return result.Round();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
