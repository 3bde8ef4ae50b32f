/*
 * Holds the list of watch address items and converts it to and from DTO sequences. FetchAsChild
 * goes through the data portal to Child_Fetch, which builds one WatchAddressItemInfo per DTO in
 * input order. Save walks the items in list order and appends one new DTO per item to the caller's
 * collection. The constructor is private, so instances come only from the factory methods.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.Models.HMI
{
    /// <summary>
    /// 监视地址集项集合
    /// </summary>
    [Serializable]
    public class WatchAddressItemCollection : XmlModelList<WatchAddressItemCollection, WatchAddressItemInfo>
    {
        #region Constructors And Destructors

        /// <summary>
        /// 初始化WatchAddressItemCollection类的新实例
        /// </summary>
        private WatchAddressItemCollection()
        {

        }

        #endregion Constructors And Destructors

        #region Public Methods

        /// <summary>
        /// 创建WatchAddressItemCollection类的新实例，作为父对象的子对象
        /// </summary>
        /// <returns>地址监视集项集</returns>
        /// <remarks>
        /// This method will be called by the parent object
        /// </remarks>
        public static WatchAddressItemCollection CreateAsChild()
        {
            // DataPortal.CreateChild returns a new child list that holds no items.
            return DataPortal.CreateChild<WatchAddressItemCollection>();
        }

        /// <summary>
        /// 从Dto数据创建WatchAddressItemCollection类的新实例，作为父对象的子对象
        /// </summary>
        /// <param name="watchAddressItemInfoDtos">Dto地址项集数据</param>
        /// <returns>地址监视集项集</returns>
        /// <remarks>
        /// This method will be called by the parent object when retrieving its child data.
        /// </remarks>
        public static WatchAddressItemCollection FetchAsChild(
            IEnumerable<WatchAddressItemInfoDto> watchAddressItemInfoDtos)
        {
            // The sequence is passed to Child_Fetch, and a null argument ends in the
            // ArgumentNullException thrown there.
            return DataPortal.FetchChild<WatchAddressItemCollection>(watchAddressItemInfoDtos);
        }

        #endregion Public Methods

        #region Mehtods For Csla

        /// <summary>
        /// 子对象的实体内创建对象
        /// 重载是在从数据库读取数据时被调用的
        /// </summary>
        /// <param name="watchAddressItemInfoDtos">Dto地址项集数据</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IEnumerable<WatchAddressItemInfoDto> watchAddressItemInfoDtos)
        {
            if (watchAddressItemInfoDtos == null)
            {
                throw new ArgumentNullException("watchAddressItemInfoDtos");
            }

            // Each DTO becomes an item through WatchAddressItemInfo.FetchAsChild. An empty
            // sequence leaves the list empty.
            foreach (WatchAddressItemInfoDto watchAddressItemInfoDto in watchAddressItemInfoDtos)
            {
                Add(WatchAddressItemInfo.FetchAsChild(watchAddressItemInfoDto));
            }
        }

        /// <summary>
        /// Save
        /// </summary>
        /// <param name="watchAddressItemInfoDtos">Dto地址项集数据</param>
        public void Save(ICollection<WatchAddressItemInfoDto> watchAddressItemInfoDtos)
        {
            if (watchAddressItemInfoDtos == null)
            {
                throw new ArgumentNullException("watchAddressItemInfoDtos");
            }

            // Items are appended to the given collection and nothing is cleared first. Saving
            // twice into the same collection therefore yields each item twice, and an empty list
            // adds nothing.
            foreach (WatchAddressItemInfo watchAddressItemInfo in this)
            {
                // A fresh DTO is made for each item, so no two items write into the same object.
                var watchAddressItemInfoDto = new WatchAddressItemInfoDto();
                watchAddressItemInfo.Save(watchAddressItemInfoDto);
                watchAddressItemInfoDtos.Add(watchAddressItemInfoDto);
            }
        }

        #endregion Mehtods For Csla
    }
}
