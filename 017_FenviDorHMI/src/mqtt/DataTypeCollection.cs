/*
 * A CSLA read-only name-value list that pairs each MQTT data type with a localized display name.
 * The private constructor forces callers to use Fetch, and DataPortal.Fetch calls DataPortal_Fetch
 * to fill the items. The order of the Add calls sets the list order, which is not the enum order.
 */
using System;
using FenviDor.Hmi.Models.Mqtt;
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Mqtt
{
    using DataType = FenviDor.Hmi.Models.Mqtt.DataType;

    [Serializable]
    public class DataTypeCollection : NameValueListBase<DataType, string>
    {
        private DataTypeCollection()
        { }

        public static DataTypeCollection Fetch()
        {
            return DataPortal.Fetch<DataTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            // StringParser.Parse resolves each ${res:...} key when the list is fetched, so the
            // names reflect the language active at that moment. The numeric suffixes of the keys
            // do not follow the order of the entries.
            this.Items.Add(new NameValuePair(DataType.Bit, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType0}")));
            this.Items.Add(new NameValuePair(DataType.BYTE, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType1}")));
            this.Items.Add(new NameValuePair(DataType.Double, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType4}")));
            this.Items.Add(new NameValuePair(DataType.Float, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType9}")));
            this.Items.Add(new NameValuePair(DataType.Int32, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType11}")));
            this.Items.Add(new NameValuePair(DataType.UINT8, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType2}")));
            this.Items.Add(new NameValuePair(DataType.UInt16, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType3}")));
            this.Items.Add(new NameValuePair(DataType.UInt32, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType5}")));
            this.Items.Add(new NameValuePair(DataType.UInt64, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType10}")));
            this.Items.Add(new NameValuePair(DataType.Int64, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType12}")));
            this.Items.Add(new NameValuePair(DataType.INT8, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType6}")));
            this.Items.Add(new NameValuePair(DataType.String, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataType8}")));
        }
    }
}
