/*
 * Builds the list of data type choices for a combo box from a bound AddressType. Each item maps a
 * DataType to display text that StringParser resolves from a resource key. A Bit address offers
 * only Bool, a Word address offers nine numeric, BCD and string types, and any other address type
 * gives an empty list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows;
using FenviDor.Hmi;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Address;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls.Converters
{
    public class ComboxAddressInfoConverter : IValueConverter
    {

        /// <summary>
        /// The dictionary is replaced on every Convert call, so each result is a separate instance.
        /// A dictionary returned earlier is never filled again by a later call.
        /// </summary>
        ObservableDictionary<DataType, string> DataTypes = new ObservableDictionary<DataType, string>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {

            // This is an unboxing cast, so a null or non-AddressType value throws here.
            AddressType address = (AddressType)value;
            DataTypes = new ObservableDictionary<DataType, string>();
            // GetDaratypes fills the DataTypes field, so it must run after the new dictionary is
            // assigned and before the field is returned.
            GetDaratypes(address);
            return DataTypes;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes into the DataTypes field instead of returning a dictionary.
        /// </summary>
        private void GetDaratypes(AddressType addressType)
        {
            switch (addressType)
            {
                case AddressType.Bit:
                    // The "${res:...}" text is resolved by StringParser into the localized string
                    // stored under that resource key.
                    DataTypes.Add(DataType.Bool, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}"));
                    break;
                case AddressType.Word:
                    DataTypes = new ObservableDictionary<DataType, string>();
                    // The Add calls run in a fixed sequence: unsigned and signed 16 and 32 bit
                    // types, then the two BCD types, Single, Double and String.
                    DataTypes.Add(DataType.UInt16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}"));
                    DataTypes.Add(DataType.Int16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}"));
                    DataTypes.Add(DataType.UInt32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}"));
                    DataTypes.Add(DataType.Int32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}"));
                    DataTypes.Add(DataType.BCD16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}"));
                    DataTypes.Add(DataType.BCD32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}"));
                    DataTypes.Add(DataType.Single, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}"));
                    DataTypes.Add(DataType.Double, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}"));
                    DataTypes.Add(DataType.String, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}"));
                    break;
                default:
                    break;
            }
        }

#region IValueConverter 成员

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
#endregion
    }
}
