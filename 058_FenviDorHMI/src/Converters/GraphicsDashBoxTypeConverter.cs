/*
 * Converts a GraphicsDashBoxType to a localized label and back. Forward, null gives an empty
 * string, ForLine and ForRectangle map to their resource strings and any other value throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Converters
{
    public class GraphicsDashBoxTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)     
        {
            var conventionValue = "";
            if (value == null)
            {
                return conventionValue;
            }
            switch ((GraphicsDashBoxType)value)
            {
                case GraphicsDashBoxType.ForLine:
                    conventionValue = StringParser.Parse("${res:GraphicsDashBox.UseLineCheckBox.FocusLine}");
                    break;
                case GraphicsDashBoxType.ForRectangle:
                    conventionValue = StringParser.Parse("${res:GraphicsDashBox.UserBorderCheck.Border}");
                    break;
                default:
                    throw new ArgumentOutOfRangeException("value", value, null);
            }
            return conventionValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the exact ForLine label maps back to ForLine; any other text becomes
            // ForRectangle. The resource string is parsed again on each call, so it must match
            // what Convert produced.
            if (value.ToString().Equals(StringParser.Parse("${res:GraphicsDashBox.UseLineCheckBox.FocusLine}")))
            {
               return GraphicsDashBoxType.ForLine;
            }
            return GraphicsDashBoxType.ForRectangle;
        }
    }
}
