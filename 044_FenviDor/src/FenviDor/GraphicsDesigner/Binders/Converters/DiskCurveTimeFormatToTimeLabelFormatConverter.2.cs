/*
 * One-way value converter that maps the three named TimeFormat members HMS, MDHM and YMDHM to the
 * ChartTimeLabelFormat members with the same names.
 */
using System;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DiskCurveTimeFormatToTimeLabelFormatConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws for null or for a value that is not a boxed TimeFormat. Any
            // other TimeFormat value, such as an undefined integer cast to the enum, reaches the
            // default case and raises ArgumentOutOfRangeException.
            switch ((TimeFormat)value)
            {
                case TimeFormat.HMS:
                    return ChartTimeLabelFormat.HMS;
                case TimeFormat.MDHM:
                    return ChartTimeLabelFormat.MDHM;
                case TimeFormat.YMDHM:
                    return ChartTimeLabelFormat.YMDHM;
                default:
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
