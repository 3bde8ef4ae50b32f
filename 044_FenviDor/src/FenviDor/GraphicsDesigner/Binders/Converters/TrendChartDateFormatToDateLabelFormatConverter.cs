using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Picks the axis label format for a trend chart from its configured date format. Each date
    /// format has exactly one fixed label format.
    /// </summary>
    public class TrendChartDateFormatToDateLabelFormatConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // value must be a boxed DateFormatType; null throws here.
            var dateFormat = (DateFormatType)value;
            switch (dateFormat)
            {
                case DateFormatType.ShortTime:
                    return ChartDateLabelFormat.DateHourMinute;
                case DateFormatType.ShortDate:
                    return ChartDateLabelFormat.DateHourMinuteSecond;
                case DateFormatType.LongTime:
                    return ChartDateLabelFormat.HourMinute;
                case DateFormatType.LongDate:
                    return ChartDateLabelFormat.HourMinuteSecond;
                case DateFormatType.YearMonth:
                    return ChartDateLabelFormat.Date;
                case DateFormatType.MonthDay:
                    return ChartDateLabelFormat.Time;
                default:
                    // A new DateFormatType member throws here until it gets its own case.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
