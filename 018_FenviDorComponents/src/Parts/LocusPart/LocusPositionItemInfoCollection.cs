/*
 * Holds an ordered list of locus points and converts it to and from a sequence of DTOs.
 * FetchAsChild hands the sequence through the data portal to Child_Fetch, which builds one point
 * per DTO with LocusPositionItemInfo.FetchAsChild and adds the points in the sequence's order.
 * Save walks the list and appends one freshly filled DTO per point. Null arguments are rejected
 * with ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using FenviDor.Model;

namespace FenviDor.Components.Parts.LocusPart
{
    /// <summary>
    /// 轨迹定位项信息集合
    /// </summary>
    [Serializable]
    public class LocusPositionItemInfoCollection : XmlModelList<LocusPositionItemInfoCollection, LocusPositionItemInfo>
    {
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        private LocusPositionItemInfoCollection()
        {
        }

        #endregion
        #region 工厂方法

        /// <summary>
        /// 创建子对象
        /// </summary>
        /// <returns>轨迹定位项信息集合</returns>
        public static LocusPositionItemInfoCollection CreateAsChild()
        {
            // The list is created through the data portal, which makes it a child object like its
            // items.
            return DataPortal.CreateChild<LocusPositionItemInfoCollection>();
        }

        #endregion
        #region 方法

        #region 获取

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="locusPositionItemInfoDtoList">轨迹定位项信息数据传输对象列表</param>
        /// <returns>轨迹定位项信息集合</returns>
        public static LocusPositionItemInfoCollection FetchAsChild(IEnumerable<LocusPositionItemInfoDto> locusPositionItemInfoDtoList)
        {
            return DataPortal.FetchChild<LocusPositionItemInfoCollection>(locusPositionItemInfoDtoList);
        }

        /// <summary>
        /// 获取子对象
        /// </summary>
        /// <param name="locusPositionItemInfoDtoList">轨迹定位项信息数据传输对象</param>
        [Obfuscation]
        private void Child_Fetch(IEnumerable<LocusPositionItemInfoDto> locusPositionItemInfoDtoList)
        {
            if (locusPositionItemInfoDtoList == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDtoList");
            }
            // An empty sequence gives an empty collection, and a null element makes the point's
            // own Child_Fetch throw ArgumentNullException.
            foreach (LocusPositionItemInfoDto locusPositionItemInfoDto in locusPositionItemInfoDtoList)
            {
                Add(LocusPositionItemInfo.FetchAsChild(locusPositionItemInfoDto));
            }
        }

        #endregion
        #region 保存

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="locusPositionItemInfoDtoList">轨迹定位项信息数据传输对象列表</param>
        public void Save(ICollection<LocusPositionItemInfoDto> locusPositionItemInfoDtoList)
        {
            if (locusPositionItemInfoDtoList == null)
            {
                throw new ArgumentNullException("locusPositionItemInfoDtoList");
            }
            // Entries are only appended, so any DTOs already in the target list stay in front of
            // them; saving a three-point list into an empty list gives three DTOs in the same
            // order.
            foreach (var locusPositionItemInfo in this)
            {
                var locusPositionItemInfoDto = new LocusPositionItemInfoDto();
                locusPositionItemInfo.Save(locusPositionItemInfoDto);
                locusPositionItemInfoDtoList.Add(locusPositionItemInfoDto);
            }
        }

        #endregion

        #endregion
    }
}
