/*
 * Maps the operate-log part's TimeFormat enum to the ChartTimeLabelFormat that a disk curve scale
 * uses for its time labels, one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DiskCurveTimeFormatToTimeLabelFormatConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if value is null or not a boxed TimeFormat-compatible
            // value, so the binding must supply a real enum value.
            switch ((FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat) value)
            {
                case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.Hour_Min_Second:
                    return ChartTimeLabelFormat.HH_mm_ss;
                case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.Hour_Min:
                    return ChartTimeLabelFormat.HH_mm;
                // The scale draws no milliseconds; their time shows as hh:mm:ss.
                case FenviDor.Hmi.Components.Parts.OperateLogPart.TimeFormat.Hour_Min_Second_Millisecond:
                    return ChartTimeLabelFormat.HH_mm_ss;
                // Any value not listed above throws instead of falling back to a format, so each
                // TimeFormat member needs its own case.
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
