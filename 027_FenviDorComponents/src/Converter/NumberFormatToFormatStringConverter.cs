/*
 * Picks the .NET numeric format string for a numeric display from a two-value multi-binding, where
 * values[0] is the data type and values[1] the decimal digit count. Only the two floating-point
 * types use the decimal count. The other listed types get F0, which shows no decimals. ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    public class NumberFormatToFormatStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var result = string.Empty;
            // Any other number of values, or a null type, gives an empty format string.
            if (values.Count() == 2)
            {
                // A null decimal count becomes "0", so the floating-point types then get F0.
                var  decNum =values[1] == null ?"0":values[1].ToString();                             
                
                if (values[0] != null)
                {
                    var type = (NumericCharDataType) values[0];
                    switch (type)
                    {
                        case NumericCharDataType.Fs_16bit_Dec_NoSymbol:
                        case NumericCharDataType.Fs_32bit_Dec_NoSymbol:
                        case NumericCharDataType.FixedPoint_16bit_Dec_NoSymbol:
                        case NumericCharDataType.FixedPoint_16bit_Dec_Symbol:
                        case NumericCharDataType.FixedPoint_32bit_Dec_NoSymbol:
                        case NumericCharDataType.FixedPoint_32bit_Dec_Symbol:
                        case NumericCharDataType.Hex16:
                        case NumericCharDataType.Hex32:
                        case NumericCharDataType.Binary16:
                        case NumericCharDataType.Binary32:
                            result = "F0";
                            break;
                        case NumericCharDataType.FloatingPoint32bit_NoSymbol:
                        case NumericCharDataType.FloatingPoint32bit_Symbol:
                            // Example: 2 decimals gives "F2", which renders 3.14159 as 3.14.
                            result = "F" + decNum;                            
                            break;                        
                        default:
                            // An unlisted member throws ArgumentOutOfRangeException, so a new data
                            // type needs a case here.
                            throw new ArgumentOutOfRangeException();
                    }
                }
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
