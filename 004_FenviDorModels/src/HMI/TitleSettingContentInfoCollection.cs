/*
 * Keeps an ordered list of per-language title content items and converts it to and from lists of
 * DTOs. FetchAsChild goes through the data portal to Child_Fetch, which fetches one child per DTO
 * in enumeration order. Save walks the items and appends a new DTO for each one to the list that
 * the caller passes.
 */
namespace FenviDor.Models.HMI {
    using System;
    using System.Collections.Generic;
    using Csla;
    using FenviDor.Model;

    /// <summary>
    /// 标题栏设置内容信息 标识
    /// </summary>
    [Serializable]
    public class TitleSettingContentInfoCollection : XmlModelList<TitleSettingContentInfoCollection, TitleSettingContentInfo>
    {
        #region 构造器

        private TitleSettingContentInfoCollection()
        { }

        /// <summary>
        /// 创建作为子的集合。
        /// </summary>
        /// <returns>集合对象</returns>
        public static TitleSettingContentInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TitleSettingContentInfoCollection>();
        }
        #endregion

        #region 数据门户

        /// <summary>
        /// 从Dto集合填充子集合对象
        /// </summary>
        /// <param name="titleSettingContentInfoDtoList">指定的标题栏设置内容信息Dto集合</param>
        /// <returns>标题栏设置内容信息集合</returns>
        public static TitleSettingContentInfoCollection FetchAsChild(IEnumerable<TitleSettingContentInfoDto> titleSettingContentInfoDtoList)
        {
            return DataPortal.FetchChild<TitleSettingContentInfoCollection>(titleSettingContentInfoDtoList);
        }

        #region Fetch

        /// <summary>
        /// 从Dto集合填充对象
        /// </summary>
        /// <param name="titleSettingContentInfoDtoList"> 标题栏设置内容信息Dto集合</param>
        [System.Reflection.Obfuscation]
        private void Child_Fetch(IEnumerable<TitleSettingContentInfoDto> titleSettingContentInfoDtoList)
        {
            // A null list throws, and an empty list gives an empty collection. Each DTO goes
            // through TitleSettingContentInfo.FetchAsChild, so a DTO without a font still produces
            // an item that has a new font.
            if (titleSettingContentInfoDtoList == null)        throw new System.ArgumentNullException("titleSettingContentInfoDtoList");
			foreach (var dto in titleSettingContentInfoDtoList)
            {
                Add(TitleSettingContentInfo.FetchAsChild(dto));
            }
        }
        #endregion

        #region Save

        /// <summary>
        /// 保存标题栏设置内容信息
        /// 标题栏设置内容信息不存储到Database,而是存储为Xml保存到项目设置
        /// </summary>
        /// <param name="titleSettingContentInfoDtoList">标题栏设置内容信息Dto集合</param>
        public void Save(ICollection<TitleSettingContentInfoDto> titleSettingContentInfoDtoList)
        {
            if (titleSettingContentInfoDtoList == null)throw new System.ArgumentNullException("titleSettingContentInfoDtoList");
            // Each item gets a newly created DTO, and entries already in the target list are kept.
            // For example, passing a list that already holds 2 DTOs for a collection of 3 items
            // leaves 5 entries.
            using (var enumerator = GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var tis = enumerator.Current;
                    var tisDto = new TitleSettingContentInfoDto();
                    tis.Save(tisDto);
                    titleSettingContentInfoDtoList.Add(tisDto);
                }
            }
        }

        #endregion
        #endregion
    }
}
