/*
 * Provides the two offset directions, Left and Right, for numeric characters as a localized list
 * filled by the Csla data portal.
 */
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class OffSetTypeCollection : NameValueListBase<FenviDor.Hmi.Components.Parts.NumericCharPart.OffSetType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private OffSetTypeCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static OffSetTypeCollection Fetch()
        {
            return DataPortal.Fetch<OffSetTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Left is added before Right, and each label comes from its own resource key, read
            // when Fetch runs.
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.OffSetType.Left,
                StringParser.Parse("${res:FenviDor.Components.OffSetLeft}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.OffSetType.Right,
                StringParser.Parse("${res:FenviDor.Components.OffSetRight}")));
        }
    }
}
