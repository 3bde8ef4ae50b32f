/*
 * Lists text items by id and name for selection, built through the CSLA data portal.
 * DataPortal_Fetch asks the application service invoked as HMI.GetTextItemInfos for the items and
 * adds one pair per item, keyed by its Guid and labelled with its name.
 */
namespace FenviDor.HMI.Resources
{
    using System;
    using Csla;
    using Torvoto.Core;

    /// <summary>
    /// TEXT显隐左右拖动
    /// </summary>
    public class TextItemsCollection : NameValueListBase<Guid, string>
    {
        #region Construct

        /// <summary>
        /// 构造方法
        /// </summary>
        private TextItemsCollection() { }

        /// <summary>
        /// 获得集合
        /// </summary>
        /// <returns></returns>
        public static TextItemsCollection Fetch()
        {
            return DataPortal.Fetch<TextItemsCollection>();
        }
        #endregion

        #region Virtual Override

        /// <summary>
        /// 获取集合
        /// </summary>

        public void DataPortal_Fetch()
        {
            var itemInfoCollecton = AppService.Invoke<TextItemInfoCollection>("HMI.GetTextItemInfos");
            // If the service returns null, the list stays empty instead of failing.
            if (null != itemInfoCollecton)
            {
                foreach (TextItemInfo info in itemInfoCollecton)
                {
                    Items.Add(new NameValuePair(info.Id, info.Name));
                }
            }
        }
        #endregion
    }
}
