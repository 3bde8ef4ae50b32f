/*
 * Offers the two value sources for a numeric character, Constant and Variable, as a localized list
 * filled through the Csla data portal.
 */
using Csla;
using ICSharpCode.Core;

namespace FenviDor.Components.DataSource
{
    public class NumericCharValueTypeCollection : NameValueListBase<FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private NumericCharValueTypeCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static NumericCharValueTypeCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharValueTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            // Labels are resolved through StringParser at fetch time, so they follow the resources
            // loaded then. Constant is listed first.
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Constant,
                StringParser.Parse("${res:FenviDor.Components.Constant}")));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable,
                StringParser.Parse("${res:FenviDor.Components.Variable}")));
        }
    }
}
