/*
 * Turns an address type and data type pair from a multi-binding into a localized label read from
 * resources. Bit addresses get a single bit label whatever their data type. Word addresses get one
 * label per data type, and any other address type gets null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls
{
    public class DataTypeToStringConverter : IMultiValueConverter
    {

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast needs values[0] to be a boxed AddressType.
            var addressType = (AddressType)values[0];
            if (addressType == AddressType.Bit)
                return StringParser.Parse("${res:FenviDor.HMI.Controls.AddressLabel.Bit}");
            if (addressType != AddressType.Word)
                return null;

            // values[1] is read only for word addresses, and its cast needs a boxed DataType.
            var dataType = (DataType)values[1];
            // The eight data types map in this order to resource entries DataType0 through
            // DataType7, for example Int32 to DataType3 and Byte to DataType4.
            switch (dataType)
            {
                case DataType.Binary:        
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType0}");
                case DataType.SByte:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType1}");
                case DataType.Int16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType2}");
                case DataType.Int32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType3}");
                    case DataType.Byte:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType4}");
                case DataType.UInt16:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType5}");
                case DataType.UInt32:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType6}");
                case DataType.Float:
                    return StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType7}");
            }
            // A data type outside the eight handled cases leaves the switch and gives null.
            return null;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Both converters here are one-way; converting a label back to its types is not
            // supported.
            throw new NotSupportedException();
        }
    }
}
