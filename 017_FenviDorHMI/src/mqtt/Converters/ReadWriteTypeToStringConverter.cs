/*
 * Gives the localized text for a point's read/write mode, for display in a one-way binding.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Models.Mqtt;

namespace FenviDor.Hmi.Mqtt.Converters
{
    public class ReadWriteTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (System.Windows.DependencyProperty.UnsetValue == value) return string.Empty;
            // Each mode maps to its own resource string. An unset value or an unlisted mode gives
            // an empty string, and a value that is not a ReadAndWriteType throws at the cast.
            switch ((ReadAndWriteType) value)
            {
                case ReadAndWriteType.Read:
                    return FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.Read}");
                case ReadAndWriteType.Write:
                    return FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.Write}");
                case ReadAndWriteType.ReadAndWrite:
                    return FenviDor.Services.Fs.StringParser.Parse("${res:Hmi.Mqtt.ReadAndWrite}");
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
