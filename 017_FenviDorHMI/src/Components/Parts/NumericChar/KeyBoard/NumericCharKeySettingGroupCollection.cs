using System;
using Csla;

namespace FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard
{
    /// <summary>
    /// 数值键盘组合排序。
    /// </summary>  
    [Serializable]
    public class NumericCharKeySettingGroupCollection : NameValueListBase<int, string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NumericCharKeySettingGroupCollection"/> class.
        /// </summary>
        private NumericCharKeySettingGroupCollection()
        {
            /* Nothing*/
        }

        /// <summary>
        /// Fetches this instance.
        /// </summary>
        /// <returns>NumericCharKeySettingGroupCollection.</returns>
        public static NumericCharKeySettingGroupCollection Fetch()
        {
            // Runs through the CSLA data portal, which calls the private DataPortal_Fetch to fill
            // the list.
            return DataPortal.Fetch<NumericCharKeySettingGroupCollection>();
        }

        /// <summary>
        /// The data portal_ fetch.
        /// </summary>
        private void DataPortal_Fetch()
        {
            // Fills the pairs 1 to 16, each value with its decimal text, such as 3 and "3".
            for (int i = 1; i <= 16; i++)
            {
                Items.Add(new NameValuePair(i, i.ToString()));
            }
        }
    }
}
