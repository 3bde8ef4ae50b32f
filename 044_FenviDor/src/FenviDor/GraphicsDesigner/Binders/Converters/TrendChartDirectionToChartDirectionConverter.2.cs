/*
 * Maps a trend chart direction from the component model onto the designer's ChartDirection for a
 * WPF binding, pairing each of the four directions with the member of the same name. The
 * conversion is one-way: ConvertBack always throws NotSupportedException, so the binding must not
 * push changes back to the source.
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
    public class TrendChartDirectionToChartDirectionConverter : IValueConverter
    {
        // Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ChartDirection direction;
            // The unboxing cast needs a boxed TrendChartDirectionType; a null or any other type
            // fails here, before the switch is reached.
            switch (((TrendChartDirectionType) value))
            {
                case TrendChartDirectionType.VerticalDown:
                    direction = ChartDirection.VerticalDown;
                    break;

                case TrendChartDirectionType.VerticalUp:
                    direction = ChartDirection.VerticalUp;
                    break;

                case TrendChartDirectionType.HorizontalForward:
                    direction = ChartDirection.HorizontalForward;
                    break;

                case TrendChartDirectionType.HorizontalReversed:
                    direction = ChartDirection.HorizontalReversed;
                    break;

                // A value outside the four named members, such as an integer cast to the enum, is
                // rejected here rather than passed through.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
            return direction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
