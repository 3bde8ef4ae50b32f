/*
 * Maps an alert group id to display text: 0 gets a fixed resource string, any other id is
 * formatted into a resource pattern.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 组ID转换为界面显示值
    /// </summary>
    public class AlertGroupIdToDisplayNameConverter : ValueConverter<AlertGroupIdToDisplayNameConverter>
    {
        /// <summary>
        /// 转换为显示值
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing to int throws on null or on a value of another type.
            var num = (int)value;
            if (num == 0)
            {
                return StringParser.Parse("${res:AlertAndEvent_CounterSet_All}");
            }
            var format = "${res:FenviDor.HMI.GroupSerialIdCollection}";

            // Non-zero ids come back as a leading space and brackets around the formatted text.
            return " [" + string.Format(StringParser.Parse(format), num) + "]";
        }


    }
}
