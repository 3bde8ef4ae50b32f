/*
 * Keeps the ordered channel items of a data block and moves them to and from lists of DTOs.
 * Instances come only from CreateAsChild or FetchAsChild. A new list starts with one default item
 * numbered through AddNewCore, while a fetched list holds one item per DTO, in enumeration order,
 * with the channel numbers stored in the DTOs. Save appends one new DTO per item to the caller's
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;

using FenviDor.Hmi.Address;
using FenviDor.Model;
using Reversible;

namespace FenviDor.Components.Parts.DataBlockPart
{
    /// <summary>
    ///     数据块通道配置项集合.
    /// </summary>
    [Serializable]
    public class DataBlockChannelItemInfoCollection : XmlModelList<DataBlockChannelItemInfoCollection, DataBlockChannelItemInfo>
    {
        #region 构造

        /// <summary>
        /// The constructor is private, so instances are made only by DataPortal through
        /// CreateAsChild or FetchAsChild.
        /// </summary>
        private DataBlockChannelItemInfoCollection()
        {
            // prevent direct creation
        }

        #endregion

        #region 创建

        /// <summary>
        /// 创建数据块通道项集合
        /// </summary>
        /// <returns></returns>
        public static DataBlockChannelItemInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<DataBlockChannelItemInfoCollection>();
        }

        /// <summary>
        /// 添加新项并设置其通道号
        /// </summary>
        /// <returns></returns>
        protected override DataBlockChannelItemInfo AddNewCore()
        {
            var item = base.AddNewCore();
            // The number comes from Count after the base call, so it follows the size of the list
            // when AddNew runs. Items added with Add during a fetch keep the number from their
            // DTO.
            item.ChannelNumber = Count;
            return item;
        }

        /// <summary>
        /// 创建时添加一个默认项
        /// </summary>
        protected override void Child_Create()
        {
            // A newly created collection always gets one default channel through AddNew, so that
            // item is numbered by AddNewCore.
            AddNew();
            base.Child_Create();
        }
        #endregion

        #region 数据加载

        /// <summary>
        /// 数据块通道项集合子对象加载。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDtoList">数据块通道项集合数据传输对象</param>
        public static DataBlockChannelItemInfoCollection FetchAsChild(IEnumerable<DataBlockChannelItemInfoDto> dataBlockChannelItemInfoDtoList)
        {
            return DataPortal.FetchChild<DataBlockChannelItemInfoCollection>(dataBlockChannelItemInfoDtoList);
        }

        /// <summary>
        /// 数据块通道项集合子对象加载。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDtoList">数据块通道项集合数据传输对象.</param>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<DataBlockChannelItemInfoDto> dataBlockChannelItemInfoDtoList)
        {
            // A null list throws. An empty list gives an empty collection, since the default item
            // is added only in Child_Create.
            if (dataBlockChannelItemInfoDtoList == null) throw new ArgumentNullException("dataBlockChannelItemInfoDtoList");
            foreach (var dataBlockChannelItemInfoDto in dataBlockChannelItemInfoDtoList)
            {
                Add(DataBlockChannelItemInfo.FetchAsChild(dataBlockChannelItemInfoDto));
            }
        }

        /// <summary>
        /// 保存数据块通道项集合。
        /// </summary>
        /// <param name="dataBlockChannelItemInfoDtoList"></param>
        public void Save(ICollection<DataBlockChannelItemInfoDto> dataBlockChannelItemInfoDtoList)
        {
            if (dataBlockChannelItemInfoDtoList == null) throw new ArgumentNullException("dataBlockChannelItemInfoDtoList");
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var item = enumerator.Current;
                    // Each item gets a fresh DTO that is appended after whatever the collection
                    // already holds; the collection is not cleared first.
                    var dataBlockChannelItemInfoDto = new DataBlockChannelItemInfoDto();
                    item.Save(dataBlockChannelItemInfoDto);
                    dataBlockChannelItemInfoDtoList.Add(dataBlockChannelItemInfoDto);
                }
            }
        }

        #endregion
    }
}
