/*
 * Offers the two data-block sample units, Millisecond and Second, as a localized list filled by
 * the Csla data portal.
 */
using System;



using Csla;
using ICSharpCode.Core;
using FenviDor.Components.Parts.DataBlockPart;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// Marked serializable so the data portal can transfer the object.
    /// </summary>
    [Serializable]
    public class DataBlockSampleUnitCollection : NameValueListBase<DataBlockSampleUnitType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private DataBlockSampleUnitCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static DataBlockSampleUnitCollection Fetch()
        {
            return DataPortal.Fetch<DataBlockSampleUnitCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Each label is looked up when the list is fetched, so it follows the resources loaded
            // at that moment. Millisecond is listed before Second.
            Items.Add(new NameValuePair(FenviDor.Components.Parts.DataBlockPart.DataBlockSampleUnitType.Millisecond,
                StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.0.1Second}")));
            Items.Add(new NameValuePair(FenviDor.Components.Parts.DataBlockPart.DataBlockSampleUnitType.Second,
               StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.Second}")));
        }
    }
}
