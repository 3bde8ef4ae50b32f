/*
 * Turns a data type, given as a DataType value or its name, into a localized display label for
 * one-way bindings. It compares value.ToString() with each DataType member name in turn and
 * resolves the matching resource key through StringParser. The empty string and two fixed mask
 * strings pass through as they are, and a name with no branch gives an empty string.
 */
using FenviDor.Hmi;
using System;
using System.Windows;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls.Converters
{
    public class DataTypeStringConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or unset value, for example while the binding is still resolving, shows an empty
            // string.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return "";
            }
            // These fixed strings are returned as given, not looked up; for example "hh:mm:ss"
            // displays as "hh:mm:ss".
            if (value.ToString() == "" || value.ToString() == "yyyy/mm/dd" || value.ToString() == "hh:mm:ss")
            {
                return value.ToString();
            }

            // Stays empty when value matches none of the names below, so an unknown type displays
            // blank.
            string result = "";

            // Matching is by name string, so a boxed DataType.UInt16 and the string "UInt16"
            // select the same label.
            if (value.ToString() == DataType.UInt16.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}");
            }
            else if (value.ToString() == DataType.Int16.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}");
            }
            else if (value.ToString() == DataType.UInt32.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}");
            }
            else if (value.ToString() == DataType.Int32.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}");
            }
            else if (value.ToString() == DataType.BCD16.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}");
            }
            else if (value.ToString() == DataType.BCD32.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}");
            }
            else if (value.ToString() == DataType.Single.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}");
            }
            else if (value.ToString() == DataType.Double.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}");
            }
            else if (value.ToString() == DataType.String.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}");
            }
            else if (value.ToString() == DataType.Hex16.ToString())
            {
                // Hex, binary and 64-bit types use keys under FenviDor.Components rather than the
                // Formula.DataTypeInfo group.
                result = StringParser.Parse("${res:FenviDor.Components.Hex16}");
            }
            else if (value.ToString() == DataType.Hex32.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.Components.Hex32}");
            }
            else if (value.ToString() == DataType.Binary16.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.Components.Binary16}");
            }
            else if (value.ToString() == DataType.Binary32.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.Components.Binary32}");
            }
            else if (value.ToString() == DataType.UInt64.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.Components.UInt64}");
            }
            else if (value.ToString() == DataType.Int64.ToString())
            {
                result = StringParser.Parse("${res:FenviDor.Components.Int64}");
            }
            else if (value.ToString() == DataType.Bool.ToString())
            {
                // Bool takes its label from a key in the Models group.
                result = StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}");
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws on any write-back, so this converter only works in one-way bindings.
            throw new NotImplementedException();
        }
    }
}
