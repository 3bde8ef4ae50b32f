/*
 * Decides whether a trend chart scale runs reversed, from the chart direction and a bool converter
 * parameter, for a one-way binding. Only the vertical directions depend on the parameter.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using TrendChartDirectionType = FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartDirectionType;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartDirectionToReverseScaleConverter : IValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var direction = (TrendChartDirectionType) value;
            // The parameter is unboxed before the switch, so it must be a bool even for the
            // horizontal directions, which never use it.
            var reversed = (bool) parameter;
            switch (direction)
            {
                case TrendChartDirectionType.VerticalDown:
                case TrendChartDirectionType.VerticalUp:
                    // Both vertical directions invert the flag: VerticalUp with parameter true
                    // yields false, and with false yields true.
                    return !reversed;

                case TrendChartDirectionType.HorizontalForward:
                case TrendChartDirectionType.HorizontalReversed:
                    return false;
            }
            throw new ArgumentOutOfRangeException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
