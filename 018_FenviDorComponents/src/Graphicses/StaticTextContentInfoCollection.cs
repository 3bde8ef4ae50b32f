/*
 * Keeps one StaticTextContentInfo per configured language for a static text, as a Csla child list.
 * It is filled either from language configuration items, each getting a clone of that language's
 * font, or from stored DTOs, and Save appends one DTO per item. Add and Insert keep language
 * numbers unique by returning the item already present for a language. While the list is
 * referenced by a project, it listens to the project's language configurations and switches each
 * item's reference on or off depending on whether its language is still configured.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Model;
using FenviDor.Hmi.Project;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticTextContentInfoCollection : XmlModelList<StaticTextContentInfoCollection, StaticTextContentInfo>
    {
        #region Csla重写

        private StaticTextContentInfoCollection()
        {
        }

        /// <summary>
        /// 创建为子元素
        /// </summary>
        public static StaticTextContentInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<StaticTextContentInfoCollection>();
        }

        /// <summary>
        /// 创建
        /// </summary>
        public static StaticTextContentInfoCollection CreateAsChild(IEnumerable<ILanguageConfigItem> languageInfos)
        {
            return DataPortal.CreateChild<StaticTextContentInfoCollection>(languageInfos);
        }

        [UsedImplicitly]
        [Obfuscation(Feature = "trigger", Exclude = false)]
        private void Child_Create(IEnumerable<ILanguageConfigItem> languageInfos)
        {
            if (languageInfos == null)
            {
                throw new ArgumentNullException("languageInfos");
            }

            // List-changed events are held back while items are added in bulk, so listeners are
            // not notified once per language.
            using (SuppressListChangedEvents)
            {
                foreach (var languageInfo in languageInfos)
                {
                    // Each content is created from a clone of the configured font rather than from
                    // the configuration's own font object.
                    Add(StaticTextContentInfo.CreateAsChild(languageInfo.Id, languageInfo.Font.Clone()));
                }
            }
        }

        /// <summary>
        /// 从服务器端获取一个子对象
        /// </summary>
        public static StaticTextContentInfoCollection FetchAsChild(
            IEnumerable<StaticTextContentInfoDto> staticTextContentInfoDtoList)
        {
            return DataPortal.FetchChild<StaticTextContentInfoCollection>(staticTextContentInfoDtoList);
        }

        [UsedImplicitly]
        [Obfuscation(Feature = "trigger", Exclude = false)]
        private void Child_Fetch(IEnumerable<StaticTextContentInfoDto> staticTextContentInfoDtoList)
        {
            if (staticTextContentInfoDtoList == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDtoList");
            }

            using (SuppressListChangedEvents)
            {
                foreach (var staticTextContentInfoDto in staticTextContentInfoDtoList)
                {
                    Add(StaticTextContentInfo.FetchAsChild(staticTextContentInfoDto));
                }
            }
        }

        #endregion

        /// <summary>
        /// 保存
        /// </summary>
        public void Save(ICollection<StaticTextContentInfoDto> staticTextContentInfoDtoList)
        {
            if (staticTextContentInfoDtoList == null)
            {
                throw new ArgumentNullException("staticTextContentInfoDtoList");
            }

            // Items are written in list order into fresh DTOs and appended; entries already in the
            // given list stay, so a non-empty list ends up holding both old and new entries.
            foreach (var staticTextContentInfo in this)
            {
                var staticTextContentInfoDto = new StaticTextContentInfoDto();
                staticTextContentInfo.Save(staticTextContentInfoDto);
                staticTextContentInfoDtoList.Add(staticTextContentInfoDto);
            }
        }

        /// <summary>
        /// 添加 
        /// </summary>
        [NotNull]
        public StaticTextContentInfo Add([NotNull] IReadonlyLanguageConfigItem languageConfigItem)
        {
            // Appending is inserting at Count, so Add goes through the same duplicate check as
            // Insert.
            return Insert(Count, languageConfigItem);
        }

        /// <summary>
        /// 插入
        /// </summary>
        [NotNull]
        public StaticTextContentInfo Insert(int index, [NotNull] IReadonlyLanguageConfigItem languageConfigItem)
        {
            if (languageConfigItem == null)
            {
                throw new ArgumentNullException("languageConfigItem");
            }
            // If the language already has content, that item is returned and the index is ignored;
            // for example, inserting language 2 at index 0 into a list holding language 2 at index
            // 3 changes nothing.
            var existing = this.FirstOrDefault(t => t.LanguageSN == languageConfigItem.Id);
            if (existing != null)
            {
                return existing;
            }
            var targetContent = StaticTextContentInfo.CreateAsChild(languageConfigItem.Id,
                                                                    languageConfigItem.Font);
            // This call resolves to the base list's Insert taking a StaticTextContentInfo, not
            // back to this overload.
            Insert(index, targetContent);
            return targetContent;
        }

        /// <summary>
        /// 删除一个语言
        /// </summary>
        /// <param name="languageId"></param>
        public bool Remove(int languageId)
        {
            var content = this.FirstOrDefault(t => t.LanguageSN == languageId);
            // Returns false without change when no item has that language; the && keeps the base
            // Remove from running on null.
            return content != null && Remove(content);
        }
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // The handler reads ProjectContext, so it is attached only while the list is
            // referenced and is detached from the same old project in OnUnReferencing before the
            // base call.
            projectContext.Services.LanguageConfigurationService.Configurations.CollectionChanged +=
                Configurations_CollectionChanged;
        }
        protected override void OnUnReferencing(IHmiProject oldProjectContext)
        {
            oldProjectContext.Services.LanguageConfigurationService.Configurations.CollectionChanged -=
            Configurations_CollectionChanged;
            base.OnUnReferencing(oldProjectContext);
        }

        private void Configurations_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var languages = ProjectContext.Services.LanguageConfigurationService.Configurations;

            // Both queries are lazy: each item is tested as its loop reaches it, and removeItems
            // is enumerated after the enable loop, so an item just enabled still has its language
            // configured and is not disabled again.
            var addItems = this.Where(t => ExsitsLanuage(languages, t) && !t.IsReferenced);

            var removeItems = this.Where(t => !ExsitsLanuage(languages, t) && t.IsReferenced);

            foreach (var item in addItems)
            {
                item.EnableReference(ProjectContext);
            }

            foreach (var item in removeItems)
            {
                item.DisableReference();
            }
        }

        private static bool ExsitsLanuage(IEnumerable<ILanguageConfigItem> languages, StaticTextContentInfo item)
        {
            // SingleOrDefault expects at most one configuration per language Id and throws when
            // several match.
            return languages.SingleOrDefault(t => t.Id == item.LanguageSN) != null;
        }

        public bool Contains(int languageId)
        {
            return this.Any(t => t.LanguageSN == languageId);
        }

        [CanBeNull]
        public StaticTextContentInfo TryGetItemById(int languageId)
        {
            // languageId is checked through LanguageIdConstraint before the search, and the lookup
            // again expects at most one item for that id.
            LanguageIdConstraint.CheckLanguageIdArgument(languageId, "languageId");

            return this.SingleOrDefault(t => t.LanguageSN == languageId);
        }
    }
}
