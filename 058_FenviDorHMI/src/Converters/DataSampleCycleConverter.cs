/*
 * Builds the sampling text for a data sample entry from six bound values, in this order: mode,
 * cycle, unit, trigger condition, sampled address and trigger address. Cycle mode shows the cycle
 * as seconds, and the other modes show an address abbreviation.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 采集周期转换器
    /// </summary>
    public class DataSampleCycleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length < 1 || !(values[0] is DataSampleMode))
            {
                return null;
            }
            var dataSampleMode = (DataSampleMode)values[0];
            var cycle = (uint)values[1];
            var unit = (DataSampleUnit)values[2];
            var condition = values[3] as TriggerConditionInfo;
            var address = values[4] as AddressInfo;
            var triggerAddress = values[5] as AddressInfo;
            if (dataSampleMode == DataSampleMode.Cycle)
            {
                // Millisecond units scale the cycle by 0.1 and other units by 1, so a cycle of 10
                // gives "1S" in milliseconds and "10S" otherwise.
                return (cycle * (unit == DataSampleUnit.Millisecond ? 0.1 : 1)) + "S";
            }
            // A Bit trigger condition shows the sampled address, and any other condition shows the
            // trigger address.
            if (condition.Condition == AddressType.Bit)
            {
                return address.Abbreviation;
            }
            return triggerAddress.Abbreviation;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
