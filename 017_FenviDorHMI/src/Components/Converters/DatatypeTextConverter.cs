/*
 * Maps a data type value to its localized display name for WPF bindings. The value's ToString() is
 * compared with each DataType member's name in turn, and the first match picks a resource key that
 * ICSharpCode.Core's StringParser turns into text. The conversion is one-way, and ConvertBack
 * throws.
 */
using FenviDor.Hmi.Models;
using System;
using System.Windows.Data;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Components.Converters
{
    public class DatatypeTextConverter : System.Windows.Data.IValueConverter
    { 
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Starts empty, so null or a value that matches no branch below shows as empty text.
            string str = "";
            if (value == null)
            {
                return str;
            }

            // Names are compared rather than enum values. Both a DataType value and a string
            // holding the same member name match, so the string "Float" picks the same text as
            // DataType.Float.
            if (value.ToString() == DataType.Int16.ToString())
            {
                // StringParser.Parse resolves the ${res:...} tag to its resource string each time
                // Convert runs.
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}");
            }
            else if (value.ToString() == DataType.SInt16.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}");
            }
            else if (value.ToString() == DataType.Int32.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}");
            }
            else if (value.ToString() == DataType.SInt32.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}");
            }
            else if (value.ToString() == DataType.BCD16.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}");
            }
            else if (value.ToString() == DataType.BCD32.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}");
            }
            else if (value.ToString() == DataType.Float.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}");
            }
            else if (value.ToString() == DataType.Double.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}");
            }
            else if (value.ToString() == DataType.String.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}");
            }
            else if (value.ToString() == DataType.Hex16.ToString())
            {
                // From here on the keys sit under FenviDor.Components rather than the HMI formula
                // section, and Bool's key sits under the models section.
                str = StringParser.Parse("${res:FenviDor.Components.Hex16}");
            }
            else if (value.ToString() == DataType.Hex32.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Components.Hex32}");
            } 
            else if (value.ToString() == DataType.Binary16.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Components.Binary16}");
            }
            else if (value.ToString() == DataType.Binary32.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Components.Binary32}");
            } 
            else if (value.ToString() == DataType.UInt64.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Components.UInt64}");
            }
            else if (value.ToString() == DataType.Int64.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Components.Int64}");
            }
            else if (value.ToString() == DataType.Bool.ToString())
            {
                str = StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}");
            }

            // A name that no branch covers falls through to the empty string rather than raising
            // an error.
            return str;

        }

        /// <summary>
        /// Display names can't be turned back into types, so a two-way binding would hit this
        /// exception.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
