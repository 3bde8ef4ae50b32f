using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Configurations;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// Picks the axis label format for a trend chart from its configured date format. Each date
    /// format has exactly one fixed label format: the one of the same fields, which the scale draws.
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
                case DateFormatType.DD:
                    return ChartDateLabelFormat.DD;
                case DateFormatType.DDMM:
                    return ChartDateLabelFormat.DD_MM;
                case DateFormatType.DDMMYY:
                    return ChartDateLabelFormat.DD_MM_YY;
                case DateFormatType.MMDD:
                    return ChartDateLabelFormat.MM_DD;
                case DateFormatType.MMDDYY:
                    return ChartDateLabelFormat.MM_DD_YY;
                case DateFormatType.YYMMDD:
                    return ChartDateLabelFormat.YY_MM_DD;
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
