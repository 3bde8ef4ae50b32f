/*
 * Maps a UrgencyLevelType to its localized name, taken from resources parsed by StringParser.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi;
using ICSharpCode.Core;

namespace FenviDor.HMI.Converters
{
    public class TriggerInfoUrgencyLevelTypeToStringConverter : IValueConverter
    {


        /// <summary>
        /// Resources are parsed on every call, so the text follows whichever resources are loaded
        /// at that moment.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string res = string.Empty;
            // The value is unboxed directly, so it must be a UrgencyLevelType. A member other than
            // the three listed gives an empty string.
            switch ((UrgencyLevelType)value)
            {
                case UrgencyLevelType.HIGH_LEVEL:
                    res = StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_High}");
                    break;
                case UrgencyLevelType.LOW_LEVEL:
                    res = StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_Low}");
                    break;
                case UrgencyLevelType.NORMAL_LEVEL:
                    res = StringParser.Parse("${res:FenviDor.HMI.UrgencyLevelTypeCollection_Normal}");
                    break;
            }
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
