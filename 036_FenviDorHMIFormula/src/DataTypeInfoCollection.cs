/*
 * Provides a fixed, read-only list that pairs each supported HMI data type with its localized
 * display name, for use wherever a type is picked from a list. Fetch goes through the CSLA data
 * portal, which calls DataPortal_Fetch to fill the list. The private constructor leaves Fetch as
 * the only way to obtain an instance.
 */
using System;
using Csla;
using ICSharpCode.Core;
namespace FenviDor.HMI.Formula
{
    public class DataTypeInfoCollection : NameValueListBase<FenviDor.Hmi.DataType, string>
    {
        private DataTypeInfoCollection() { }
        public static DataTypeInfoCollection Fetch()
        {
            return Csla.DataPortal.Fetch<DataTypeInfoCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Entries keep the order in which they are added: 16-bit and 32-bit integers, BCD,
            // floating point, then 64-bit integers, String and Bool. Each name is resolved from
            // its resource key at fetch time, so it follows the language active at that moment.
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.UInt16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Int16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.UInt32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Int32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.BCD16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.BCD32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Single, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Double, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}")));
            // These two keys come from a different resource group than the other entries.
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.UInt64, StringParser.Parse("${res:FenviDor.Components.UInt64}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Int64, StringParser.Parse("${res:FenviDor.Components.Int64}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.String, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}")));
            this.Items.Add(new NameValuePair(FenviDor.Hmi.DataType.Bool, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}")));
        }
    }
}
