/*
 * Holds the ordered tag states, built either empty through CreateAsChild or from DTOs through
 * FetchAsChild and Child_Fetch, with Save writing each state into a fresh DTO. Lookups by state Id
 * come in three forms that share the StatusIdConstraint check: TryGetItemById returns null on a
 * miss, GetItemById throws, and Contains only reports whether a match exists.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Csla;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Window;
    using FenviDor.Model;

    /// <summary>
    /// 标记状态集合类型。
    /// </summary>
    [Serializable]
    public class TagStateInfoCollection : XmlModelList<TagStateInfoCollection, TagStateInfo>
    {
        /// <summary>
        /// The constructor is private, so instances come only from the DataPortal factory methods
        /// below.
        /// </summary>
        private TagStateInfoCollection()
        {
        }

        /// <summary>
        /// 通过当前类型对象创建一个子对象。
        /// </summary>
        /// <returns>创建的子对象。</returns>
        public static TagStateInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TagStateInfoCollection>();
        }
        
        /// <summary>
        /// 通过Dto对象创建一个子对象。
        /// </summary>
        /// <param name="tagStateInfoDtoList">待迁移的Dto集合。</param>
        /// <returns>生成的子对象。</returns>
        public static TagStateInfoCollection FetchAsChild(IEnumerable<TagStateInfoDto> tagStateInfoDtoList)
        {
            // DataPortal routes the DTO sequence to the private Child_Fetch.
            return DataPortal.FetchChild<TagStateInfoCollection>(tagStateInfoDtoList);
        }

        /// <summary>
        /// 通过Dto对象创建一个子对象。
        /// </summary>
        /// <param name="tagStateInfoDtoList">待迁移的Dto集合。</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IEnumerable<TagStateInfoDto> tagStateInfoDtoList)
        {
            if (tagStateInfoDtoList == null)
            {
                throw new ArgumentNullException("tagStateInfoDtoList");
            }

            // States are added in the order of the DTO sequence, each built by
            // TagStateInfo.FetchAsChild.
            foreach (TagStateInfoDto tagStateInfoDto in tagStateInfoDtoList)
            {
                Add(TagStateInfo.FetchAsChild(tagStateInfoDto));
            }
        }

        /// <summary>
        /// 将对象保存到Dto对象。
        /// </summary>
        /// <param name="tagStateInfoDtoList">需要填入的Dto集合对象。</param>
        public void Save(ICollection<TagStateInfoDto> tagStateInfoDtoList)
        {
            if (tagStateInfoDtoList == null)
            {
                throw new ArgumentNullException("tagStateInfoDtoList");
            }

            // One new DTO per state is appended, and items already in the given list are kept.
            foreach(var tagStateInfo in this)
            {
                var tagStateInfoDto = new TagStateInfoDto();
                tagStateInfo.Save(tagStateInfoDto);
                tagStateInfoDtoList.Add(tagStateInfoDto);
            }
        }
        
        /// <summary>
        /// 尝试根据Id获取标记状态模型。
        /// </summary>
        /// <param name="statusId">状态Id编号。</param>
        /// <returns>如果找到则返回，否则返回null。</returns>
        [CanBeNull]
        public TagStateInfo TryGetItemById(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");

            // SingleOrDefault returns null on no match and throws InvalidOperationException when
            // two states share the id.
            return Items.SingleOrDefault(t => t.Id == statusId);
        }

        /// <summary>
        /// 根据Id获取标记状态模型。
        /// </summary>
        /// <param name="statusId">状态Id编号。</param>
        /// <returns>如果找到则返回，否则抛出异常。</returns>
        [NotNull]
        public TagStateInfo GetItemById(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            // Single throws InvalidOperationException both when no state has the id and when more
            // than one does; with states 1 and 2, GetItemById(3) throws where TryGetItemById(3)
            // returns null.
            return Items.Single(t => t.Id == statusId);
        }

        /// <summary>
        /// 判断当前标记状态集合是否包含指定Id的元素。
        /// </summary>
        /// <param name="statusId">需要搜索的Id值。</param>
        /// <returns>如果包含返回真，否则返回假。</returns>
        public bool Contains(int statusId)
        {
            StatusIdConstraint.CheckStatusIdArgument(statusId, "statusId");
            // Any stops at the first match, so a duplicated id still gives true here, while both
            // lookups above would throw.
            return Items.Any(t => t.Id == statusId);
        }
    }
}
