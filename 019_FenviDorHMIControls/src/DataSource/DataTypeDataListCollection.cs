/*
 * CSLA name/value list pairing DataType members with localized labels. Fetch goes through
 * DataPortal, which builds the instance despite the private constructor and runs DataPortal_Fetch
 * to fill Items. It holds twelve entries and leaves out the Hex16, Hex32, Binary16 and Binary32
 * types that DataTypeStringConverter can label. The labels use the same resource keys as that
 * converter.
 */
using System;
using System.Linq;
using Csla;
using FenviDor.Hmi;
using ICSharpCode.Core;

namespace FenviDor.HMI.Controls.DataSource
{
    public class DataTypeDataListCollection : NameValueListBase<DataType, string>
    {
        #region Contract

        private DataTypeDataListCollection()
        {
            // Prevent direct creation
        }

        #endregion

        #region Factory methods

        /// <summary>
        /// 工厂方法，创建一个实例
        /// </summary>
        /// <returns></returns>
        public static DataTypeDataListCollection Fetch()
        {
            // Each call builds a new list and resolves its labels again; nothing in this class
            // caches it.
            return DataPortal.Fetch<DataTypeDataListCollection>();
        }

        #endregion

        #region Data access

        /// <summary>
        /// 用来加载数据
        /// </summary>
        private void DataPortal_Fetch()
        {
            // The call order fixes the list order, so UInt64 and Int64 come after Double and
            // before String; labels resolve against the resource language in effect at fetch time.
            Items.Add(new NameValuePair(DataType.UInt16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenNoSign}")));
            Items.Add(new NameValuePair(DataType.Int16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.SixteenSign}")));
            Items.Add(new NameValuePair(DataType.UInt32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoNoSign}")));
            Items.Add(new NameValuePair(DataType.Int32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThirtyTwoSign}")));
            Items.Add(new NameValuePair(DataType.BCD16, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Sixteenbitbcd}")));
            Items.Add(new NameValuePair(DataType.BCD32, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.ThritytwoBitBCD}")));
            Items.Add(new NameValuePair(DataType.Single, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Single}")));
            Items.Add(new NameValuePair(DataType.Double, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.Double}")));
            Items.Add(new NameValuePair(DataType.UInt64, StringParser.Parse("${res:FenviDor.Components.UInt64}")));
            Items.Add(new NameValuePair(DataType.Int64, StringParser.Parse("${res:FenviDor.Components.Int64}")));
            Items.Add(new NameValuePair(DataType.String, StringParser.Parse("${res:FenviDor.HMI.Formula.DataTypeInfo.String}")));
            Items.Add(new NameValuePair(DataType.Bool, StringParser.Parse("${res:FenviDor.Models.HMI.DataTypeItem_DataTypeBool}")));
        }

        #endregion
    }
}
