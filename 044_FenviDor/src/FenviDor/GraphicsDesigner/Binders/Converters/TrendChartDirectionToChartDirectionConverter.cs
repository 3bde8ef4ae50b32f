/*
 * Maps a trend chart's direction onto the ChartDirection used by the designer's chart shape. It
 * works only one way, because ConvertBack throws.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChartDirectionType转换为ChartDirection
    /// </summary>
    public class TrendChartDirectionToChartDirectionConverter : IValueConverter {
        /// <summary>
        /// UpToDown maps to Bottom, DownToUp to Top, RightToLeft to Left and LeftToRight to Right. The value must
        /// be a boxed TrendChartDirectionType.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // The direct unboxing cast means a null or differently typed value throws instead of
            // returning UnsetValue.
            switch((TrendChartDirectionType)value) {
                case TrendChartDirectionType.UpToDown:
                    return ChartDirection.Bottom;
                case TrendChartDirectionType.RightToLeft:
                // Horizontal shares the RightToLeft result and Vertical shares the LeftToRight
                // result, so both land on the left or right edge and never on the top or bottom.
                case TrendChartDirectionType.Horizontal:
                    return ChartDirection.Left;
                case TrendChartDirectionType.LeftToRight:
                case TrendChartDirectionType.Vertical:
                    return ChartDirection.Right;
                case TrendChartDirectionType.DownToUp:
                    return ChartDirection.Top;
                default:
                    // Any value outside these six members, such as an unnamed integer cast to the
                    // enum, lands here.
                    throw new ArgumentOutOfRangeException("value");
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }

    }
}
