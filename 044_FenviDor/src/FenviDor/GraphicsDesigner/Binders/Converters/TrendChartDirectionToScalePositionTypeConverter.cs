/*
 * Picks where a trend chart's scale is placed, Right or Down, from the chart direction and a bool
 * reverse flag passed as the converter parameter. The two direction groups give opposite answers
 * for the same flag. For any direction, flipping the flag moves the scale to the other side.
 * ConvertBack throws, so the binding is one-way.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChartDirectionType转换为Scale的ScalePositionType
    /// </summary>
    public class TrendChartDirectionToScalePositionTypeConverter : IValueConverter {
        /// <summary>
        /// The parameter is a bool reverse flag. A vertical direction gives Right when reversed, else
        /// Down (bottom). A horizontal direction gives Down when reversed, else Right.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            bool isReverse;
            var direction = (TrendChartDirectionType)value;
            // DownToUp and UpToDown form the vertical group. The Horizontal and Vertical members
            // are grouped with the left/right directions.
            switch(direction) {
                case TrendChartDirectionType.DownToUp:
                case TrendChartDirectionType.UpToDown:
                    // The parameter is unboxed only inside a matched case. An unmatched direction
                    // therefore throws ArgumentOutOfRangeException before a null parameter could
                    // fail.
                    isReverse = (bool)parameter;
                    if(isReverse) { return ScalePositionType.Right; }
                    return ScalePositionType.Down;
                case TrendChartDirectionType.RightToLeft:
                case TrendChartDirectionType.Horizontal:
                case TrendChartDirectionType.Vertical:
                case TrendChartDirectionType.LeftToRight:
                    isReverse = (bool)parameter;
                    if(isReverse) { return ScalePositionType.Down; }
                    return ScalePositionType.Right;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
