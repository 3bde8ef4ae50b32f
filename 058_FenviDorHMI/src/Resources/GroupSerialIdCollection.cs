/*
 * Provides the selectable group control numbers as a CSLA name/value list created through the data
 * portal. The private DataPortal_Fetch adds keys 1 through 64. Each entry's text is the localized
 * resource used as a format string, so entry 5 displays that text with 5 filled in.
 */
namespace FenviDor.HMI.Resources
{
    using Csla;
    using ICSharpCode.Core;

    /// <summary>
    /// 群控号选择范围
    /// </summary>
    public class GroupSerialIdCollection : NameValueListBase<int, string>
    {
        #region Construct

        /// <summary>
        /// 构造方法
        /// </summary>

        private GroupSerialIdCollection()
        {

        }

        /// <summary>
        /// 获得集合列表
        /// </summary>
        /// <returns></returns>
        public static GroupSerialIdCollection Fetch()
        {
            return DataPortal.Fetch<GroupSerialIdCollection>();
        }
        #endregion

        #region Override

        /// <summary>
        /// 获得集合
        /// </summary>

        private void DataPortal_Fetch()
        {
            string rep = StringParser.Parse("${res:FenviDor.HMI.GroupSerialIdCollection}");
            int maxCount = 64;
            // The loop runs from 1 to 64 inclusive, so there is no entry 0.
            for (int i = 1; i < maxCount + 1; i++)
            {
                Items.Add(new NameValuePair(i, string.Format(rep, i)));
            }
        }
        #endregion
    }
}
