/*
 * Multi-binding converter that returns one integer bound for a watch-address data type. values[0]
 * is the WatchAddressDataType, values[1] an optional count read as intPoint, and the
 * ConverterParameter names which of four bounds (MinInt, MaxInt, MinDec, MaxDec) is wanted. Each
 * data type has a fixed table entry, many of them reduced by intPoint. It keeps no state, and
 * ConvertBack is unsupported, so bindings must be one-way.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi;

namespace FenviDor.HMI.Controls.Converters
{
    public class NewDataTypeToMinMaxRangeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Stays 0 when values[0] is null, when the data type has no case below, or when the
            // parameter matches none of the four keys.
            int result = 0;
            // The keys are compared with ==, so the parameter text must match exactly, case
            // included.
            var MinInt = "MinInt";
            var MaxInt = "MaxInt";
            var MinDec = "MinDec";
            var MaxDec = "MaxDec";
            if(values[0] != null)
            {
                var intPoint = 0;
                // A null second value leaves intPoint at 0; otherwise its text must parse as an
                // integer, or Int32.Parse throws FormatException.
                if(values[1] != null)
                {
                    intPoint = Int32.Parse(values[1].ToString());
                }
                // In each case only the key equal to pa assigns result; the other three checks
                // leave it unchanged.
                var pa = parameter.ToString();
                switch ((WatchAddressTable.WatchAddressDataType)values[0])
                {
                    // For the integer and BCD types, each Max key is a fixed width minus intPoint,
                    // and each Min key is 1 only when intPoint is 0. For example, BCD4_SIGNED with
                    // intPoint 3 gives MaxInt 5 and MinInt 0; with intPoint 0 it gives 8 and 1.
                    case WatchAddressTable.WatchAddressDataType.BIT:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa ==MaxInt) result = 4 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 4 - intPoint;
                        break;
                    case WatchAddressTable.WatchAddressDataType.BCD4_SIGNED:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxInt) result = 8 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 8 - intPoint;
                        break;
                    case WatchAddressTable.WatchAddressDataType.DINT:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxInt) result = 5 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 5 - intPoint;
                        break;
                    case WatchAddressTable.WatchAddressDataType.BCD8_SIGNED:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxInt) result = 10 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 10 - intPoint;
                        break;
                    case WatchAddressTable.WatchAddressDataType.DWORD:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxInt) result = 5 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 5 - intPoint;
                        break;
                    case WatchAddressTable.WatchAddressDataType.BCD4_UNSIGNED:
                        if (pa == MinInt) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxInt) result = 10 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 10 - intPoint;
                        break;
                    // The four REAL and LREAL cases ignore intPoint. MinInt is 1, MinDec and
                    // MaxDec are 0, and MaxInt is fixed at 4, 8, 16 or 32.
                    case WatchAddressTable.WatchAddressDataType.REAL_SIGNED:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 4;
                        if (pa == MinDec) result = 0;
                        if (pa == MaxDec) result = 0;
                        break;
                    case WatchAddressTable.WatchAddressDataType.LREAL_SIGNED:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 8;
                        if (pa == MinDec) result = 0;
                        if (pa == MaxDec) result = 0;
                        break;
                    case WatchAddressTable.WatchAddressDataType.REAL:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 16;
                        if (pa == MinDec) result = 0;
                        if (pa == MaxDec) result = 0;
                        break;
                    case WatchAddressTable.WatchAddressDataType.LREAL:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 32;
                        if (pa == MinDec) result = 0;
                        if (pa == MaxDec) result = 0;
                        break;
                    // BCD6_SIGNED breaks the earlier pattern: MinInt is always 1, while MinDec
                    // still depends on intPoint.
                    case WatchAddressTable.WatchAddressDataType.BCD6_SIGNED:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 10 - intPoint;
                        if (pa == MinDec) result = intPoint == 0 ? 1 : 0;
                        if (pa == MaxDec) result = 10 - intPoint;
                        break;
                    // BCD8_UNSIGNED fixes MinInt at 1 and MinDec at 0, so only the Max keys follow
                    // intPoint; for example, intPoint 4 gives 6.
                    case WatchAddressTable.WatchAddressDataType.BCD8_UNSIGNED:
                        if (pa == MinInt) result = 1;
                        if (pa == MaxInt) result = 10 - intPoint;
                        if (pa == MinDec) result = 0;
                        if (pa == MaxDec) result = 10 - intPoint;
                        break;
                }
            }

            // Nothing clamps the value, so a large intPoint can make a Max bound zero or negative;
            // for example, BIT with intPoint 6 gives -2.
            return result;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Writing back through this converter throws NotSupportedException.
            throw new NotSupportedException();
        }
    }
}
