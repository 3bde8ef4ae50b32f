/*
 * Supplies the fixed list of offset choices, each an OffSetType paired with a localized display
 * name. Fetch goes through the CSLA data portal, which calls DataPortal_Fetch to fill the list
 * with exactly two entries, Left then Right.
 */
using Csla;

using ICSharpCode.Core;

using FenviDor.Hmi.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Offset
{
    /// <summary>
    /// 补码类型集合
    /// </summary>
    public class OffSetTypeCollection : Csla.NameValueListBase<OffSetType, string>
    {
        /// <summary>
        /// 获取集合
        /// </summary>
        /// <returns></returns>
        public static OffSetTypeCollection Fetch()
        {
            return Csla.DataPortal.Fetch<OffSetTypeCollection>();
        }

        /// <summary>
        /// 抓取补码类型集合
        /// </summary>
        void DataPortal_Fetch()
        {
            // The order of these two additions is the order the choices are listed in, and each
            // name is resolved from its resource key when the list is fetched.
            Items.Add(new NameValuePair(OffSetType.Left, StringParser.Parse("${res:FenviDor.Components.OffSetLeft}")));
            Items.Add(new NameValuePair(OffSetType.Right, StringParser.Parse("${res:FenviDor.Components.OffSetRight}")));
        }
    }
}
