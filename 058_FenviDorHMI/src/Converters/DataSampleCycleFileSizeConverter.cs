/*
 * Estimates one day's data-sample file size in MByte from bound values: an all-data flag, the
 * interval, its unit, a data count and the channel items, with the sample mode read from index 6.
 * It returns an empty string while any binding is unset, so at least seven values must be bound.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using ContinuousLinq;
using FenviDor.Hmi;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI.Converters
{
    public class DataSampleCycleFileSizeConverter : IMultiValueConverter
    {
        private const double MByte = 1024 * 1024;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }
            // A size estimate is shown only in Cycle mode.
            if ((DataSampleMode)values[6] != DataSampleMode.Cycle)
            {
                return string.Empty;
            }
            var everything = (bool)values[0];
            var interval = (uint)values[1];
            var unit = (DataSampleUnit)values[2];
            var date = (int)values[3];
            var channelItems = values[4] as DataSampleChannelNonSerialItemCollection;
            // Intervals in any unit other than milliseconds are scaled by 0.1, so an interval of 5
            // gives a cycle of 0.5 ms.
            double cycleTime = unit == DataSampleUnit.Millisecond ? interval : interval * 0.1;
            if (everything)
            {
                //((上次采样日期文件长度(4500) + (一天总采样点数(1/采样周期(ms) * 60 * 60 * 24) * (函数名长度(26 + 数据长度(每个函数占两个字))))) / 一MByte(1024 * 1024)
                var dateFileLength = 4500;
                // Worked example: a 100 ms cycle and date 10 give (4500 + 864 × 46) / 1048576 ≈
                // 0.042, shown as "0.04MByte".
                var dataByteLength = ((dateFileLength + (24 * 60 * 60 / cycleTime) * (26 + date * 2)) / MByte);
                return dataByteLength.ToString("0.00") + "MByte";
            }
            else
            {
                if (channelItems == null) return string.Empty;
                // Here the word count comes from the summed OccupiedWordCount of the channel items
                // instead of values[3].
                var dataCount = channelItems.AsReadOnly().Sum(t => t.OccupiedWordCount);
                return ((4500 + (24 * 60 * 60 / cycleTime) * (26 + dataCount * 2)) / MByte).ToString("0.00") + "MByte";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
