/*
 * Derives the largest scale value from the trend chart's maximum sample count, for a one-way
 * binding.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartMaxSamplesToScaleParameterMaxValueConverter : IValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The result is one less than the count, the last zero-based index: 100 gives 99, and
            // 0 gives -1. The value must be a boxed int.
            return ((int) value) - 1;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
