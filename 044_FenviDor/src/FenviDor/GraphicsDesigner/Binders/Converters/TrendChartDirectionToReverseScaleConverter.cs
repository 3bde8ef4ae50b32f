/*
 * Decides whether a trend chart scale is drawn reversed for a given direction, returning a bool
 * for one-way bindings.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChartDirectionType转换为Scale的反向
    /// </summary>
    public class TrendChartDirectionToReverseScaleConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            bool isXAxis;
            var direction = (TrendChartDirectionType)value;
            // Only DownToUp and UpToDown count as the non-X case. Horizontal and Vertical fall in
            // with the left/right directions as the X axis.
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
            // Returns true only for a vertical direction with a false parameter. For example,
            // UpToDown with false gives true, and with true gives false. A null parameter throws
            // on unboxing.
            return !isXAxis && !(bool)parameter;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
