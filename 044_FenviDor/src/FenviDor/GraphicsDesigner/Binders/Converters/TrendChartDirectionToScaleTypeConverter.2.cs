/*
 * Turns the chart direction and a bool parameter into a ScaleType for a one-way binding, looking
 * only at whether the direction is vertical or horizontal.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using TrendChartDirectionType = FenviDor.Hmi.Components.Parts.TrendChartPart.TrendChartDirectionType;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartDirectionToScaleTypeConverter : IValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var direction = (TrendChartDirectionType) value;
            var reversed = (bool) parameter;
            switch (direction)
            {
                case TrendChartDirectionType.VerticalDown:
                case TrendChartDirectionType.VerticalUp:
                    // The vertical branch is the horizontal one inverted: with parameter false, a
                    // vertical chart gets Reversed while a horizontal one gets Forward.
                    return reversed ? ScaleType.Forward : ScaleType.Reversed;

                case TrendChartDirectionType.HorizontalForward:
                case TrendChartDirectionType.HorizontalReversed:
                    return reversed ? ScaleType.Reversed : ScaleType.Forward;
            }
            // Values outside the four named directions end here with ArgumentOutOfRangeException;
            // a non-bool parameter has already thrown at the cast above.
            throw new ArgumentOutOfRangeException();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
