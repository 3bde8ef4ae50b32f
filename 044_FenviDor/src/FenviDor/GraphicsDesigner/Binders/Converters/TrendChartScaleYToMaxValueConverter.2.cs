/*
 * Chooses between two bound numbers, using a TrendChartYScaleValueType selector, for a one-way
 * multi-binding.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartScaleYToMaxValueConverter : IMultiValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var type = (TrendChartYScaleValueType) values[0];

            // System.Convert is spelled out because the method name Convert hides the class. Both
            // bounds are converted before the check, so an unconvertible value throws even when it
            // is not chosen.
            var dMinimum = System.Convert.ToDouble(values[1]);
            var dMaximum = System.Convert.ToDouble(values[2]);

            // Any selector other than Minimum returns the maximum.
            if (type == TrendChartYScaleValueType.Minimum)
            {
                return dMinimum;
            }
            return dMaximum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
