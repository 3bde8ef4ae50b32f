/*
 * Lists the three logic operations AND, OR and XOR for numeric characters, built through the Csla
 * data portal.
 */
using Csla;

namespace FenviDor.Components.DataSource
{
    public class NumericalLogicTypeCollection : NameValueListBase<FenviDor.Hmi.Components.Parts.NumericCharPart.NumericalLogicType, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        private NumericalLogicTypeCollection()
        { }
        /// <summary>
        /// 获取数据集合
        /// </summary>
        /// <returns></returns>
        public static NumericalLogicTypeCollection Fetch()
        {
            return DataPortal.Fetch<NumericalLogicTypeCollection>();
        }
        private void DataPortal_Fetch()
        {
            // The labels are the literal operator names and are not localized, so this file needs
            // no ICSharpCode.Core import.
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericalLogicType.AND, "AND"));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericalLogicType.OR, "OR"));
            Items.Add(new NameValuePair(Hmi.Components.Parts.NumericCharPart.NumericalLogicType.XOR, "XOR"));
        }
    }
}
