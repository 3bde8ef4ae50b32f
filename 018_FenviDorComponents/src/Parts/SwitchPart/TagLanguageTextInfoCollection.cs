/*
 * Keeps an ordered list of per-language tag texts, built either empty through CreateAsChild or
 * from a sequence of DTOs through FetchAsChild and Child_Fetch, and written back through Save. Add
 * and Insert create a new entry from a language configuration item, using its Id and Font, and
 * place it in the list; TryGetItemById finds an entry by its language number.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Csla;

    using Torvoto.Annotations;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Model;

    /// <summary>
    /// 标记语种文字信息集合。
    /// </summary>
    [Serializable]
    public class TagLanguageTextInfoCollection : XmlModelList<TagLanguageTextInfoCollection, TagLanguageTextInfo>
    {
        /// <summary>
        /// The constructor is private, so instances come only from the DataPortal factory methods
        /// below.
        /// </summary>
        private TagLanguageTextInfoCollection()
        {
        } 
         
        /// <summary>
        /// 通过当前类型对象创建一个子对象。
        /// </summary>
        /// <returns>创建的子对象。</returns>
        public static TagLanguageTextInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TagLanguageTextInfoCollection>();
        }
        
        /// <summary>
        /// 通过Dto对象创建一个子对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDtoList">待迁移的Dto集合。</param>
        /// <returns>生成的子对象。</returns>
        public static TagLanguageTextInfoCollection FetchAsChild(IEnumerable<TagLanguageTextInfoDto> tagLanguageTextInfoDtoList)
        {
            // DataPortal routes the DTO sequence to the private Child_Fetch.
            return DataPortal.FetchChild<TagLanguageTextInfoCollection>(tagLanguageTextInfoDtoList);
        }

        /// <summary>
        /// 通过Dto对象创建一个子对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDtoList">待迁移的Dto集合。</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IEnumerable<TagLanguageTextInfoDto> tagLanguageTextInfoDtoList)
        {
            if (tagLanguageTextInfoDtoList == null)
            {
                throw new ArgumentNullException("tagLanguageTextInfoDtoList");
            }

            // Entries are added in the sequence's order, each built by
            // TagLanguageTextInfo.FetchAsChild; a null element fails that fetch's null check.
            foreach (TagLanguageTextInfoDto tagLanguageTextInfoDto in tagLanguageTextInfoDtoList)
            {
                Add(TagLanguageTextInfo.FetchAsChild(tagLanguageTextInfoDto));
            }
        } 
        
        /// <summary>
        /// 将对象保存到Dto对象。
        /// </summary>
        /// <param name="tagLanguageTextInfoDtoList">需要填入的Dto集合对象。</param>
        public void Save(ICollection<TagLanguageTextInfoDto> tagLanguageTextInfoDtoList)
        {
            if (tagLanguageTextInfoDtoList == null)
            {
                throw new ArgumentNullException("tagLanguageTextInfoDtoList");
            }

            // Each entry is saved into a fresh DTO that is appended to the given list; items
            // already in the list are kept, so a non-empty list ends up with its old items
            // followed by the new ones.
            foreach (var tagLanguageTextInfo in this)
            {
                var tagLanguageTextInfoDto = new TagLanguageTextInfoDto();
                tagLanguageTextInfo.Save(tagLanguageTextInfoDto);
                tagLanguageTextInfoDtoList.Add(tagLanguageTextInfoDto);
            }
        }

        /// <summary>
        /// 添加新的表示语言文字对象，添加在尾部。
        /// </summary>
        /// <param name="languageConfig">语种配置。</param>
        /// <returns>创建的默认的表示语言文字对象。</returns>
        [NotNull]
        public TagLanguageTextInfo Add([NotNull]IReadonlyLanguageConfigItem languageConfig)
        {
            // Inserting at Count appends at the tail: with 3 entries, the new one lands at index
            // 3.
            return this.Insert(Count, languageConfig);
        }

        /// <summary>
        /// 插入新的表示语言文字对象，插入在指定索引的位置。
        /// </summary>
        /// <param name="index">需要插入的索引。</param>
        /// <param name="languageConfig">语种配置。</param>
        /// <returns>创建的默认的表示语言文字对象。</returns>
        [NotNull]
        public TagLanguageTextInfo Insert(int index, [NotNull]IReadonlyLanguageConfigItem languageConfig)
        {
            if (languageConfig == null)
            {
                throw new ArgumentNullException("languageConfig");
            }

            // The entry is created, with centered alignment and default positions, before it is
            // inserted; a config Id below 1 makes creation throw.
            var tagLanguageTextInfo = TagLanguageTextInfo.CreateAsChild(languageConfig.Id, languageConfig.Font);
            // This binds to the list's own Insert(int, TagLanguageTextInfo), not to this method,
            // because the argument is an entry rather than a config item.
            Insert(index, tagLanguageTextInfo);
            return tagLanguageTextInfo;
        }

        /// <summary>
        /// 尝试根据Id获取表示语言的文字。
        /// </summary>
        /// <param name="languageId">语种Id号。</param>
        /// <returns>如果找到则返回，否则返回null。</returns>
        [CanBeNull]
        public TagLanguageTextInfo TryGetItemById(int languageId)
        {
            // The id goes through the LanguageIdConstraint check before the search.
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            // SingleOrDefault returns null when no entry matches and throws
            // InvalidOperationException when two entries share the id; with ids {1, 2}, a lookup
            // of 3 returns null.
            return Items.SingleOrDefault(t => t.LanguageSN == languageId);
        }

    }
}
