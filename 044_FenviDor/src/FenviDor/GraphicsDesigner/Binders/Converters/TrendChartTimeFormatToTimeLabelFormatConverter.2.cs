/*
 * Turns a trend chart's time format setting into the label format that the chart shape uses on its
 * time axis. Each of the three formats maps to the member of the same name. Any other value
 * throws, so a format added to the setting enum also needs a case here.
 */
using System;
using System.Globalization;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Data;
using Components = FenviDor.Hmi.Components;
using StudioHmi = FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class TrendChartTimeFormatToTimeLabelFormatConverter : IValueConverter
    {
        public object Convert(
            object value,
            Type targetType, 
            object parameter,
            CultureInfo culture)
        {
            // The cast inside the switch throws on a null or mismatched value before any case is
            // tested.
            switch ((Components.Parts.TrendChartPart.TrendChartTimeFormat)value)
            {
                case Components.Parts.TrendChartPart.TrendChartTimeFormat.MinuteSecond:
                    return ChartTimeLabelFormat.MinuteSecond;
                case Components.Parts.TrendChartPart.TrendChartTimeFormat.DayMinute:
                    return ChartTimeLabelFormat.DayMinute;
                case Components.Parts.TrendChartPart.TrendChartTimeFormat.DayHour:
                    return ChartTimeLabelFormat.DayHour;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        /// <summary>
        /// Only one-way bindings work, because a write-back throws.
        /// </summary>
        public object ConvertBack(
            object value, 
            Type targetType,
            object parameter, 
            CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
