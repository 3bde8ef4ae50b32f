/*
 * A multi-binding converter that decides from a DataType and an OperationAttrib whether the bound
 * element is enabled. It yields true only when the type is neither Bool nor Double and the
 * attribute is not ReadOnly. Example: Hexadecimal with ReadWrite gives true, and Double gives
 * false. It works one way only.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Parts.NumericChar.Converters
{
    public class DataTypeToBoolConverter :IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // While either binding is still unresolved, or fewer than two values arrive, the
            // method returns early before any cast.
            if(values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return Visibility.Visible;
            }
            var dataType = (DataType)values[0];
            var operationAttrib = (OperationAttrib) values[1];
            return dataType != DataType.Bool && dataType != DataType.Double && operationAttrib != OperationAttrib.ReadOnly; 

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
