/*
 * Turns a trend chart's sample count into the largest scale value, the zero-based index of the
 * last sample: 100 samples give 99.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace FenviDor.GraphicsDesigner.Binders.Converters {
    /// <summary>
    /// TrendChart监视数据总数转换为Scale参数最大值
    /// </summary>
    public class TrendChartMaxSamplesToScaleParameterMaxValueConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            // Needs a boxed int; zero samples give -1.
            return (int)value - 1;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotSupportedException();
        }
    }
}
