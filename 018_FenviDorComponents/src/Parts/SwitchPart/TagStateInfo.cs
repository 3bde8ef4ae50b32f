/*
 * Represents one tag state, made of a state Id, an error flag and a child list of per-language
 * texts, as a CSLA child object that is fetched from and saved to a TagStateInfoDto. Add, Insert
 * and TryGetItemById forward to the language list, which both creation and fetch set to a
 * collection rather than null. ITagStateModel and IStatefulTextCollection expose that same list as
 * sequences of interfaces its entries implement, so readers of either interface see the stored
 * entries directly.
 */
namespace FenviDor.Components.Parts.SwitchPart
{
    using System;
    using System.Linq.Expressions;
    using System.Reflection;

    using Csla;
    
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Configurations.Language;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Window;
    using FenviDor.Model;

    using ITagStateModel = FenviDor.Hmi.Components.Parts.SwitchPart.ITagStateModel;
    using ITagLanguageTextModel = FenviDor.Hmi.Components.Parts.SwitchPart.ITagLanguageTextModel;

    /// <summary>
    /// 标记状态类型。
    /// </summary>
    [Serializable]
    public class TagStateInfo : XmlModelBase<TagStateInfo>, IStatefulTextCollection, ITagStateModel
    {
        /// <summary>
        /// 该类型状态Id属性。
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty =
            RegisterProperty<int>(c => c.Id);

        /// <summary>
        /// 状态Id属性。
        /// </summary>
        public int Id
        {
            get { return this.GetProperty(IdProperty); }
            set { this.SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// 该类型语种文字集合属性。
        /// </summary>
        public static readonly PropertyInfo<TagLanguageTextInfoCollection> LanguageTextInfosrProperty =
            RegisterProperty<TagLanguageTextInfoCollection>(c => c.LanguageTextInfos, RelationshipTypes.Child);

        /// <summary>
        /// 语种文字集合属性。
        /// </summary>
        public TagLanguageTextInfoCollection LanguageTextInfos
        {
            get { return this.GetProperty(LanguageTextInfosrProperty); }
            // The setter is private, so the list is replaced only by Child_Create and Child_Fetch;
            // callers change its contents through Add and Insert.
            private set { this.SetProperty(LanguageTextInfosrProperty, value); }
        }

        /// <summary>
        /// 添加新的语种文字对象，添加在尾部。
        /// </summary>
        /// <param name="languageConfig">语种配置。</param>
        /// <returns>创建的语种文字对象。</returns>
        public ITagLanguageTextModel Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Forwards to the language list and returns the new entry as ITagLanguageTextModel; a
            // null config throws ArgumentNullException inside the list's Insert.
            return this.LanguageTextInfos.Add(languageConfig);
        }

        /// <summary>
        /// 插入新的语种文字对象，插入在指定索引的位置。
        /// </summary>
        /// <param name="index">需要插入的索引。</param>
        /// <param name="languageConfig">语种配置。</param>
        /// <returns>创建的语种文字对象。</returns>
        public ITagLanguageTextModel Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            // The index follows the list's insertion rules, from 0 through Count.
            return this.LanguageTextInfos.Insert(index, languageConfig);
        }

        /// <summary>
        /// 尝试根据Id获取语种文字对象。
        /// </summary>
        /// <param name="languageId">语种Id号。</param>
        /// <returns>如果找到则返回，否则返回null。</returns>
        public ITagLanguageTextModel TryGetItemById(int languageId)
        {
            // Returns null when no entry has the id.
            return this.LanguageTextInfos.TryGetItemById(languageId);
        }

        System.Collections.Generic.IEnumerable<ITagLanguageTextModel> ITagStateModel.LanguageTextInfos
        {
            // The collection is returned as it is; IEnumerable covariance lets its
            // TagLanguageTextInfo entries be read as ITagLanguageTextModel without copying.
            get { return this.LanguageTextInfos; }
        }

        /// <summary>
        /// 该类型是否为错误状态属性。
        /// </summary>
        public static readonly PropertyInfo<bool> IsErrorStateProperty =
            RegisterProperty<bool>(c => c.IsErrorState);

        /// <summary>
        /// 是否为错误状态。
        /// </summary>
        public bool IsErrorState
        {
            get { return this.GetProperty(IsErrorStateProperty); }
            set { this.SetProperty(IsErrorStateProperty, value); }
        }

        /// <summary>
        /// 创建一个新的子对象。
        /// </summary>
        protected override void Child_Create()
        {
            using (this.BypassPropertyChecks)
            {
                // Id starts at -1 and the language list starts empty, while IsErrorState keeps its
                // default of false.
                this.Id = -1;
                this.LanguageTextInfos = TagLanguageTextInfoCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        /// <summary>
        /// StateId and Text give IStatefulTextCollection the same Id and language list that this
        /// class stores.
        /// </summary>
        int IStatefulTextCollection.StateId
        {
            get { return this.Id; }
        }

        System.Collections.Generic.IEnumerable<ILocalizedText> IStatefulTextCollection.Text
        {
            get { return this.LanguageTextInfos; }
        }

        /// <summary>
        /// 将Dto对象的数据转移到当前对象。
        /// </summary>
        /// <param name="tagStateInfoDto">Dto对象。</param>
        /// <returns>转移的当前对象。</returns>
        public static TagStateInfo FetchAsChild(TagStateInfoDto tagStateInfoDto)
        {
            // DataPortal.FetchChild hands the DTO to the private Child_Fetch below.
            return DataPortal.FetchChild<TagStateInfo>(tagStateInfoDto);
        }

        /// <summary>
        /// 将Dto对象的数据转移到当前对象。
        /// </summary>
        /// <param name="tagStateInfoDto">Dto对象。</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TagStateInfoDto tagStateInfoDto)
        {
            if (tagStateInfoDto == null)
            {
                throw new ArgumentNullException("tagStateInfoDto");
            }

            using (this.BypassPropertyChecks)
            {
                // Id and IsErrorState are copied as they are, with no range check.
                this.Id = tagStateInfoDto.Id;

                // When the record has no language list, LanguageTextInfos is given an empty
                // collection, so it is never null on a fetched state.
                if (tagStateInfoDto.LanguageTextInfos != null)
                {
                    this.LanguageTextInfos = TagLanguageTextInfoCollection.FetchAsChild(tagStateInfoDto.LanguageTextInfos);
                }
                else
                {
                    this.LanguageTextInfos = TagLanguageTextInfoCollection.CreateAsChild();
                }

                this.IsErrorState = tagStateInfoDto.IsErrorState;
            }
        }

        /// <summary>
        /// 将对象保存到Dto对象。
        /// </summary>
        /// <param name="tagStateInfoDto">需要填入的Dto对象。</param>
        public void Save(TagStateInfoDto tagStateInfoDto)
        {
            if (tagStateInfoDto == null)
            {
                throw new ArgumentNullException("tagStateInfoDto");
            }

            // Id and IsErrorState overwrite the DTO's values.
            tagStateInfoDto.Id = this.Id;

            if (this.LanguageTextInfos != null)
            {
                // A list is created only when the DTO has none, presized to Count; an existing
                // list is reused and the new items are appended after its current ones.
                if (tagStateInfoDto.LanguageTextInfos == null)
                {
                    tagStateInfoDto.LanguageTextInfos = new System.Collections.Generic.List<TagLanguageTextInfoDto>(this.LanguageTextInfos.Count);
                }

                this.LanguageTextInfos.Save(tagStateInfoDto.LanguageTextInfos);
            }

            tagStateInfoDto.IsErrorState = this.IsErrorState;
        }
    }
}
