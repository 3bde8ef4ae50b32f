/*
 * Multi-value converters for register and trigger settings, all one-way: every ConvertBack throws
 * NotSupportedException. Three of them take a DataType and a digit count and return a digit limit
 * as a string, giving "0" whenever there are not exactly two values or their types differ.
 * TriggerAddressTypeDisplayConverter turns a trigger's control type, address and condition into
 * the text shown for its address type.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.HMI.Resources;
using ICSharpCode.Core;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// Maximum decimal digits: a fixed 4 for BIN and 8 for DBIN; for the other numeric types, the
    /// digits left after the integer part out of 10 (FLOAT, DFLOAT, INT, DINT) or out of 5 (SHORT,
    /// USHORT). Example: INT with 3 integer digits gives "7", and SHORT with 2 gives "3". The
    /// result is not clamped, so INT with 12 integer digits gives "-2".
    /// </summary>
    public class MonitoringRegiserDataTypeToDacimalNumberMaximumConverter: IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = 0;
            // Both values must be present and of the exact types; a boxed value of another numeric
            // type, such as long, also fails the is int test and yields "0".
            if (values.Length != 2 || !(values[0] is DataType) || !(values[1] is int))
                return result.ToString();
            var dataType = (DataType)values[0];
            var integerNumberCount = (int)values[1];
            switch (dataType)
            {
                case DataType.BIN:
                    result = 4;
                    break;
                case DataType.DBIN:
                    result = 8;
                    break;
                case DataType.FLOAT:
                case DataType.DFLOAT:
                case DataType.INT:
                case DataType.DINT:
                    result = 10 - integerNumberCount;
                    break;
                case DataType.SHORT:
                case DataType.USHORT:
                    result = 5 - integerNumberCount;
                    break;
                case DataType.ASCII:
                default:
                    result = 0;
                    break;
            }

            return result.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Minimum decimal digits: 1 when a numeric type has no integer digits (count 0 or less),
    /// otherwise 0. Example: INT with 0 integer digits gives "1", and with 2 gives "0". BIN and
    /// DBIN reach default and get 0.
    /// </summary>
    public class MonitoringRegiserDataTypeToDacimalNumberMinimumConverter: IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = 0;
            if (values.Length != 2 || !(values[0] is DataType) || !(values[1] is int))
            {
                return result.ToString();
            }

            var dataType = (DataType) values[0];
            var integerNumberCount = (int) values[1];
            switch (dataType)
            {
                case DataType.SHORT:
                case DataType.USHORT:
                case DataType.INT:
                case DataType.DINT:
                case DataType.FLOAT:
                case DataType.DFLOAT:
                    result = integerNumberCount > 0 ? 0 : 1;
                    break;
                case DataType.ASCII:
                    result = 0;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    /// <summary>
    /// Mirror of the decimal minimum: values[1] here is the decimal digit count, and the integer
    /// minimum is 1 when there are no decimal digits. Unlike the decimal converters, BITON and
    /// BITOFF take part, and BIN, DBIN and ASCII always give 1.
    /// </summary>
    public class MonitoringRegiserDataTypeToIntergerNumberMinimumConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = 0;
            if (values.Length != 2 || !(values[0] is DataType) || !(values[1] is int))
            {
                return result.ToString();
            }

            var dataType = (DataType)values[0];
            var decimalNumberCount = (int)values[1];

            switch (dataType)
            {
                case DataType.SHORT:
                case DataType.USHORT:
                case DataType.INT:
                case DataType.DINT:
                case DataType.FLOAT:
                case DataType.DFLOAT:
                case DataType.BITON:
                case DataType.BITOFF:
                    result = decimalNumberCount > 0 ? 0 : 1;
                    break;
                case DataType.BIN:
                case DataType.DBIN:
                case DataType.ASCII:
                    result = 1;
                    break;
                default:
                    result = 0;
                    break;
            }

            return result.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

    public class TriggerAddressTypeDisplayConverter: IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Values must be, in order, PLCControlType, AddressInfo and PLCTriggerConditionInfo;
            // any other count throws NotSupportedException, and the direct casts throw when a
            // value has another type.
            if (values.Length == 3)
            {
                var triggerControlType = (PLCControlType) values[0];
                var triggerAddress = (Models.HMI.AddressInfo) values[1];
                var triggerCondition = (Models.HMI.PLCTriggerConditionInfo) values[2];

                //時刻トリガ（特殊）
                if (triggerControlType == PLCControlType.TimeTrigger)
                    return AddressType.TIME.ToStringEx();

                // After the time trigger, a Compare condition with at least one condition control
                // shows the localized condition text, and one with no controls falls through to
                // the address type; with neither such a condition nor an address, an empty string
                // is returned.
                if (triggerCondition != null && triggerCondition.Condition == PLCTriggerConditionType.Compare && triggerCondition.ConditionControls.Count > 0)
                    return StringParser.Parse("${res:FenviDor.Components.Parts.IndicatorPropertyView.Condition}");
                if (triggerAddress != null)
                    return triggerAddress.AddressType.ToStringEx();
                return string.Empty;
            }
            throw new NotSupportedException();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
