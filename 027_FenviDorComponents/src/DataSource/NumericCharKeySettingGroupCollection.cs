/*
 * Offers the group numbers 1 through 16 as a key/text list, where each key's text is its own
 * decimal form. Fetch builds it through the CSLA data portal.
 */
using System;
using Csla;

namespace FenviDor.Components.DataSource
{
    /// <summary>
    /// CSLA business objects must be serializable so the data portal can move them.
    /// </summary>
    [Serializable]
    public class NumericCharKeySettingGroupCollection : NameValueListBase<int, string>
    {
        // Allow construction only through interface methods
        private NumericCharKeySettingGroupCollection()
        { }

        /// <summary>
        /// 取得一个NumericCharKeySettingGroupCollection对象.
        /// </summary>
        /// <returns>返回一个NumericCharKeySettingGroupCollection对象.</returns>
        public static NumericCharKeySettingGroupCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharKeySettingGroupCollection>();
        }

        #region Data Access

        private void DataPortal_Fetch()
        {
            // Both bounds are inclusive, so there are 16 entries and no group 0. For example, key
            // 10 has the text "10".
            for (int i = 1; i <= 16; i++)
            {
                this.Items.Add(new NameValuePair(i, i.ToString()));
            }
        }
        #endregion
    }
}
