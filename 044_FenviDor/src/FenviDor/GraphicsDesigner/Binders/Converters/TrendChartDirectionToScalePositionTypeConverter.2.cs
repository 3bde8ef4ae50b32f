/*
 * Picks the ScalePositionType for a trend chart scale from the chart direction and a bool
 * parameter, for a one-way binding. Up and Down give the same result, and so do Forward and
 * Reversed, because only the axis of the direction is checked.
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
    public class TrendChartDirectionToScalePositionTypeConverter : IValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var direction = (TrendChartDirectionType) value;
            // Must be a boxed bool; the cast runs before the switch, so a missing parameter fails
            // for every direction.
            var reversed = (bool) parameter;
            switch (direction)
            {
                case TrendChartDirectionType.VerticalDown:
                case TrendChartDirectionType.VerticalUp:
                    // For example, VerticalDown with true gives Bottom, and with false gives Left.
                    return reversed ? ScalePositionType.Bottom : ScalePositionType.Left;

                case TrendChartDirectionType.HorizontalForward:
                case TrendChartDirectionType.HorizontalReversed:
                    // Horizontal directions use Left when the parameter is true and Top otherwise.
                    return reversed ? ScalePositionType.Left : ScalePositionType.Top;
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
