/*
 * Picks the DataTypeCase that an address needs for a SwitchWordFuncType: Logic uses bool_bit,
 * AddrCompare uses ushort_word and BitScale uses Int, while any other type gives Undefined.
 * Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using FenviDor.Hmi.Components.Parts.SwitchPart;
    using FenviDor.Models.HMI;

    public class SwitchWordAddressDataTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,CultureInfo culture)
        {
            // The value is unboxed directly, so it must be a boxed SwitchWordFuncType.
            var type = (SwitchWordFuncType)value;
            var returnType = DataTypeCase.Undefined;
            switch (type)
            {
                  case SwitchWordFuncType.Logic:
                    {
                        returnType =  DataTypeCase.bool_bit;
                    }
                    break;
                case SwitchWordFuncType.AddrCompare:
                     {
                          returnType =  DataTypeCase.ushort_word;
                    }
                    break;
                case SwitchWordFuncType.BitScale:
                     {
                          returnType =DataTypeCase.Int;
                     }
                    break;
                // Members not listed above map to Undefined instead of throwing.
                default:
                    returnType = DataTypeCase.Undefined;
                    break;
            }
            return returnType;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
