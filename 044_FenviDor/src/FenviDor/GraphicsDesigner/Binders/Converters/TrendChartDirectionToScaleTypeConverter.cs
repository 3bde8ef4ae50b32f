/*
 * Chooses the Vertical or Horizontal ScaleType for a trend chart scale from the chart direction
 * and a bool parameter. It works one way only.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChartDirectionType转换为Scale的ScaleType
    /// </summary>
    public class TrendChartDirectionToScaleTypeConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            bool isXAxis;
            var direction = (TrendChartDirectionType)value;
            // As in the sibling direction converters, the Horizontal and Vertical members count as
            // X-axis directions.
            switch(direction) {
                case TrendChartDirectionType.DownToUp:
                case TrendChartDirectionType.UpToDown:
                    isXAxis = false;
                    break;
                case TrendChartDirectionType.RightToLeft:
                case TrendChartDirectionType.Horizontal:
                case TrendChartDirectionType.Vertical:
                case TrendChartDirectionType.LeftToRight:
                    isXAxis = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            // Acts as an exclusive or. LeftToRight with false gives Vertical, and DownToUp with
            // false gives Horizontal. A true parameter swaps each result, so DownToUp with true
            // gives Vertical.
            return isXAxis != (bool)parameter ? ScaleType.Vertical : ScaleType.Horizontal;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
