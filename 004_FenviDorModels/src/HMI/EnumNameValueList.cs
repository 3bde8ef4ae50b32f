/*
 * A generic lookup list pairing every value of the enum type K with its display text. Fetch routes
 * through the CSLA data portal to DataPortal_Fetch, which reads the values with Enum.GetValues and
 * takes each text from the value's TypeDescriptor converter.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using System.ComponentModel;
    using Csla;

    /// <summary>枚举和名称键值对的集合。</summary>
    /// <typeparam name="K">出入参数的<see cref="Type"/>。</typeparam>
    [Serializable]
    public class EnumNameValueList<K> : NameValueListBase<K, string>
    {

        #region Factory Methods

        /// <summary>创建<see cref="EnumNameValueList{K}"/>对象并加载数据。</summary>
        /// <returns><see cref="EnumNameValueList{K}"/>对象。</returns>
        public static EnumNameValueList<K> Fetch()
        {
            return DataPortal.Fetch<EnumNameValueList<K>>();
        }

        private void DataPortal_Fetch()
        {
            // K must be an enum type, otherwise Enum.GetValues throws. The values come back
            // ordered by their underlying numeric value, not by declaration order.
            foreach (object item in Enum.GetValues(typeof(K)))
            {
                // The text comes from the type converter. For an enum without a custom converter,
                // that is the member name.
                string key = TypeDescriptor.GetConverter(item).ConvertToString(item);
                this.Items.Add(new NameValuePair((K)item, key));
            }
        }
        #endregion Factory Methods
    }
}
