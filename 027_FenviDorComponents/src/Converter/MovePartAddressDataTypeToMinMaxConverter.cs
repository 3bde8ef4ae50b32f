/*
 * Gives the minimum or maximum value allowed for an address of a given DataType, with the
 * converter parameter "Min" or "Max" choosing the bound. BCD16 allows 0 to 9999 and BCD32 allows 0
 * to 99999999, the largest values with 4 and 8 decimal digits. Int, Word and DWord use their 16-
 * and 32-bit integer ranges, and REAL and LReal are both held to -9999 through 9999. A null value,
 * an unlisted type, or any other parameter returns 0.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;

namespace FenviDor.Components.Converter
{
    public class MovePartAddressDataTypeToMinMaxConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                switch ((DataType)value)
                {
                    case DataType.BCD16:
                        // The string cast throws InvalidCastException for a non-string parameter.
                        // A null parameter casts to null and matches neither bound.
                        if ((string)parameter == "Max")
                        {
                            return 9999;
                        }
                        if ((string)parameter == "Min")
                        {
                            return 0;
                        }
                        break;
                    case DataType.BCD32:
                        if ((string)parameter == "Max")
                        {
                            return 99999999;
                        }
                        if ((string)parameter == "Min")
                        {
                            return 0;
                        }
                        break;
                    case DataType.Int:
                        if ((string)parameter == "Max")
                        {
                            // Int uses the signed 16-bit range, -32768 to 32767.
                            return 32767;
                        }
                        if ((string)parameter == "Min")
                        {
                            return -32768;
                        }
                        break;
                    case DataType.Long:
                        if ((string)parameter == "Max")
                        {
                            // Long uses the full 32-bit signed range.
                            return Int32.MaxValue;
                        }
                        if ((string)parameter == "Min")
                        {
                            return Int32.MinValue;
                        }
                        break;
                    case DataType.Word:
                        if ((string)parameter == "Max")
                        {
                            // Word uses the unsigned 16-bit range, 0 to 65535.
                            return 65535;
                        }
                        if ((string)parameter == "Min")
                        {
                            return 0;
                        }
                        break;
                    case DataType.DWord:
                        if ((string)parameter == "Max")
                        {
                            // The DWord maximum is 2^32 - 1, which does not fit in an int, so it
                            // is returned as a long. Every other bound is a boxed int, so the
                            // binding target must accept both types.
                            return 4294967295L;
                        }
                        if ((string)parameter == "Min")
                        {
                            return 0;
                        }
                        break;
                    case DataType.REAL:
                        if ((string)parameter == "Max")
                        {
                            return 9999;
                        }
                        if ((string)parameter == "Min")
                        {
                            return -9999;
                        }
                        break;
                    case DataType.LReal:
                        if ((string)parameter == "Max")
                        {
                            return 9999;
                        }
                        if ((string)parameter == "Min")
                        {
                            return -9999;
                        }
                        break;
                }
            }
            // Unmatched cases leave the switch through break and end here.
            return 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
