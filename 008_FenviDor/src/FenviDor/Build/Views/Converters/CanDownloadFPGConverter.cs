/*
 * Multi-binding converter that reads four positional inputs and allows the board download only
 * when all of them permit it; any null or unset input returns false.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Windows;
using System.Globalization;
using System.Linq;

namespace FenviDor.Build.Views.Converters
{
    public class CanDownloadFPGConverter : ValueConverter<CanDownloadConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(t => t == null) || values.Any(t => t == DependencyProperty.UnsetValue))
                return false;
            // Values 0 and 1 are cast to int and value 2 to bool, so the binding order must match
            // these positions or the casts throw.
            var queueStatus = (int)values[0] == 0;//队列状态为0才能下载刻字板
            var anyItem = (int)values[1] > 0;//队列的所有项至少要有一项
            var hasCode = (bool)values[2];//有无字码,无字码不允许下载刻字板
            // The fourth value is the enabled-box text; if it is empty, the result is false.
            var enableBoxJson = (string)values[3];
            return queueStatus && anyItem && !hasCode && !string.IsNullOrEmpty(enableBoxJson);
        }
    }
}
