/*
 * Holds one state of a single-value selector as a CSLA child business object: an id, index,
 * corresponding value, item data, copy text and a child collection of per-language texts.
 * Instances come only from the static factories, which go through DataPortal to the matching
 * private Child_Create or Child_Fetch. Both Child_Create overloads and Child_Fetch assign a
 * non-null language collection, and the parameterless create also sets Id to -1. Save copies the
 * fields back into a SingleSelectorStateInfoDto and passes the language list on to the
 * collection's own Save. An edit to a language text inside the child collection is raised again as
 * a change of the LanguageTextInfos property.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Core;
using Csla.Rules;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using LanguageTextArgs = FenviDor.Hmi.Components.Parts.SingleSelectorPart.ISingleSelectorLanguageTextModel;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    /// <summary> 
    /// Single selector status information.
    /// </summary>


    [Serializable]
    public class SingleSelectorStateInfo : XmlModelBase<SingleSelectorStateInfo>, ISingleSelectorStateModel
    {

        /// <summary>
        /// Status id.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);
        /// <summary>
        /// Status id.
        /// </summary>
        public int Id
        {
            // Each property reads and writes through its registered PropertyInfo, so CSLA's field
            // manager holds the value and SetProperty runs its rule and change handling unless a
            // BypassPropertyChecks block is active.
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// Index.
        /// </summary>
        public static readonly PropertyInfo<string> IndexProperty = RegisterProperty<string>(c => c.Index);
        /// <summary>
        /// Index.
        /// </summary>
        public string Index
        {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }

        /// <summary>
        /// Corresponding value.
        /// </summary>
        public static readonly PropertyInfo<string> CorrespondingValueProperty = RegisterProperty<string>(c => c.CorrespondingValue);
        /// <summary>
        /// Corresponding value.
        /// </summary>
        public string CorrespondingValue
        {
            get { return GetProperty(CorrespondingValueProperty); }
            set { SetProperty(CorrespondingValueProperty, value); }
        }

        /// <summary>
        /// Item data.
        /// </summary>
        public static readonly PropertyInfo<string> ItemDataProperty = RegisterProperty<string>(c => c.ItemData);
        /// <summary>
        /// Item data.
        /// </summary>
        public string ItemData
        {
            get { return GetProperty(ItemDataProperty); }
            set { SetProperty(ItemDataProperty, value); }
        }

        /// <summary>
        /// Copy.
        /// </summary>
        public static readonly PropertyInfo<string> CopyProperty = RegisterProperty<string>(c => c.Copy);
        /// <summary>
        /// Copy.
        /// </summary>
        public string Copy
        {
            get { return GetProperty(CopyProperty); }
            set { SetProperty(CopyProperty, value); }
        }

        /// <summary>
        /// 状态的所有语言配置组
        /// </summary>
        public static readonly PropertyInfo<SingleSelectorLanguageTextInfoCollection> LanguageTextInfosProperty = RegisterProperty<SingleSelectorLanguageTextInfoCollection>(c => c.LanguageTextInfos, RelationshipTypes.Child);
        /// <summary>
        /// 状态的所有语言配置组
        /// </summary>
        public SingleSelectorLanguageTextInfoCollection LanguageTextInfos
        {
            // The property is registered with RelationshipTypes.Child, so CSLA treats the
            // collection as a child of this state, and changes inside it reach OnChildChanged
            // below.
            get { return GetProperty(LanguageTextInfosProperty); }
            set { SetProperty(LanguageTextInfosProperty, value); }
        }

        /// <summary>
        /// 为指定的语言添加一个配置
        /// </summary>
        /// <param name="languageConfig">语言配置</param>
        /// <returns>语言文本控制器</returns>
        public LanguageTextArgs Add(IReadonlyLanguageConfigItem languageConfig)
        {
            // Add, Insert and TryGetItemById all forward to LanguageTextInfos. Every factory path
            // assigns a collection, but the public setter can still replace it, including with
            // null.
            return LanguageTextInfos.Add(languageConfig);
        }

        /// <summary>
        /// 在指定的索引处为指定的语言插入一个配置
        /// </summary>
        /// <param name="index">索引</param>
        /// <param name="languageConfig">语言配置</param>
        /// <returns>语言文本控制器</returns>
        public LanguageTextArgs Insert(int index, IReadonlyLanguageConfigItem languageConfig)
        {
            return LanguageTextInfos.Insert(index, languageConfig);
        }

        /// <summary>
        /// 获取指定语言id的配置
        /// </summary>
        /// <param name="languageId">语言id</param>
        /// <returns>语言文本控制器</returns>
        public LanguageTextArgs TryGetItemById(int languageId)
        {
            return LanguageTextInfos.TryGetItemById(languageId);
        }

        /// <summary>
        /// The explicit interface member returns the concrete collection itself, seen through
        /// IEnumerable of the language text interface, so ISingleSelectorStateModel callers cannot
        /// reach Add or Insert on it.
        /// </summary>
        IEnumerable<LanguageTextArgs> ISingleSelectorStateModel.LanguageTextInfos
        {
            get { return LanguageTextInfos; }
        }

        /// <summary>
        /// 以默认值初始化新的子实例
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks, SetProperty skips the authorization and rule checks it
            // would otherwise apply while the defaults are written.
            using (BypassPropertyChecks)
            {
                // Id -1 marks a state that has not been given an id yet. The empty child
                // collection lets Add and Insert work on a newly created state straight away.
                Id = -1;
                LanguageTextInfos = SingleSelectorLanguageTextInfoCollection.CreateAsChild();
            }

            // The base Child_Create runs last, so the base creation step, which in CSLA checks the
            // object's business rules, sees the values already assigned.
            base.Child_Create();
        }

        /// <summary>
        /// 内部构造函数
        /// </summary>
        private SingleSelectorStateInfo()
        { /* require use of factory method */
        }

        /// <summary>
        /// 创建一个新的单值选择器状态子实例
        /// </summary>
        /// <returns>单值选择器状态子实例</returns>
        public static SingleSelectorStateInfo CreateAsChild()
        {
            // DataPortal.CreateChild with no arguments reaches the parameterless Child_Create
            // override, so the result has Id -1 and an empty language collection.
            return DataPortal.CreateChild<SingleSelectorStateInfo>();
        }

        /// <summary>
        /// 创建一个新的单值选择器状态子实例
        /// </summary>
        /// <param name="id">状态id</param>
        /// <param name="index">索引</param>
        /// <param name="correspondingValue">对应值</param>
        /// <param name="itemData">项目数据</param>
        /// <param name="copy">文案</param>
        /// <param name="languageTextInfos">语言配置控制器集合</param>
        /// <returns>单值选择器状态子实例</returns>
        public static SingleSelectorStateInfo ChildCreate(int id, string index, string correspondingValue, string itemData, string copy, SingleSelectorLanguageTextInfoCollection languageTextInfos)
        {
            // DataPortal picks the private Child_Create overload whose six parameters match these
            // arguments, so their order and types must stay in step with that method.
            return DataPortal.CreateChild<SingleSelectorStateInfo>(id, index, correspondingValue, itemData, copy, languageTextInfos);
        }


        /// <summary>
        /// 创建一个新的单值选择器状态子实例
        /// </summary>
        /// <param name="id">状态id</param>
        /// <param name="index">索引</param>
        /// <param name="correspondingValue">对应值</param>
        /// <param name="itemData">功能号</param>
        /// <param name="copy">文案</param>
        /// <param name="languageTextInfos">语言配置控制器集合</param>
        [UsedImplicitly]
        private void Child_Create(int id,
                                  string index,
                                  string correspondingValue,
                                  string itemData,
                                  string copy,
                                  [NotNull] SingleSelectorLanguageTextInfoCollection languageTextInfos)
        {
            // The null check runs before any property is set, so a null collection leaves no
            // half-initialized state.
            if (languageTextInfos == null) { throw new ArgumentNullException("languageTextInfos"); }

            using (BypassPropertyChecks)
            {

                Id = id;
                Index = index;
                CorrespondingValue = correspondingValue;
                ItemData = itemData;
                Copy = copy;
                // The passed collection reference is stored as it is, so the caller and this state
                // share the same collection instance.
                LanguageTextInfos = languageTextInfos;

            }

            base.Child_Create();
        }

        /// <summary>
        /// Raises a change notification for the language text collection
        /// when the text of one of its language entries changes.
        /// </summary>
        /// <param name="e">ChildChangedEventArgs.</param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // LanguageTextInfos can be null here, since it may be set to null through its setter.
            if (LanguageTextInfos != null)
            {
                // The event is raised again only when all of these hold: the change carries
                // property data, the changed object is a language text entry held directly in this
                // state's collection, and the changed property is LanguageText. Edits to other
                // properties of an entry therefore raise nothing here.
                if (e.PropertyChangedArgs != null &&
                    e.ChildObject is SingleSelectorLanguageTextInfo &&
                    LanguageTextInfos.Contains(e.ChildObject as SingleSelectorLanguageTextInfo) &&
                    e.PropertyChangedArgs.PropertyName == SingleSelectorLanguageTextInfo.LanguageTextProperty.Name)
                {
                    // Raising the change under the collection property's name tells bindings on
                    // LanguageTextInfos that the visible text changed, even though the collection
                    // reference itself stayed the same.
                    OnPropertyChanged(LanguageTextInfosProperty.Name);
                }
            }
        }


        /// <summary>
        /// 初始化一个单值选择器状态子实例
        /// </summary>
        /// <param name="singleSelectorStateInfoDto">单值选择器状态信息Dto</param>
        /// <returns>单值选择器状态子实例</returns>
        public static SingleSelectorStateInfo FetchAsChild(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            // DataPortal.FetchChild passes the transfer object on to the private Child_Fetch
            // below.
            return DataPortal.FetchChild<SingleSelectorStateInfo>(singleSelectorStateInfoDto);
        }

        /// <summary>
        /// 初始化一个单值选择器状态子实例
        /// </summary>
        /// <param name="singleSelectorStateInfoDto">单值选择器状态信息Dto</param>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            // Unlike the create path, Child_Fetch does not call a base method after loading the
            // values.
            if (singleSelectorStateInfoDto == null) { throw new ArgumentNullException("singleSelectorStateInfoDto"); }

            using (BypassPropertyChecks)
            {
                Id = singleSelectorStateInfoDto.Id;
                Index = singleSelectorStateInfoDto.Index;
                CorrespondingValue = singleSelectorStateInfoDto.CorrespondingValue;
                ItemData = singleSelectorStateInfoDto.ItemData;
                Copy = singleSelectorStateInfoDto.Copy;

                // When the transfer object has no language texts, LanguageTextInfos is given an
                // empty collection, so it is never null on a fetched state.
                if (null != singleSelectorStateInfoDto.LanguageTextInfos)
                {
                    // The nested transfer list is turned into a child collection through its own
                    // FetchAsChild, one entry per language text.
                    LanguageTextInfos = SingleSelectorLanguageTextInfoCollection.FetchAsChild(singleSelectorStateInfoDto.LanguageTextInfos);
                }
                else
                {
                    LanguageTextInfos = SingleSelectorLanguageTextInfoCollection.CreateAsChild();
                }
            }
        }

        /// <summary>
        /// 持久化当前对象
        /// </summary>
        /// <param name="singleSelectorStateInfoDto">单值选择器信息Dto</param>
        public void Save(SingleSelectorStateInfoDto singleSelectorStateInfoDto)
        {
            if (singleSelectorStateInfoDto == null)
            {
                throw new ArgumentNullException("singleSelectorStateInfoDto");
            }

            //Id
            singleSelectorStateInfoDto.Id = Id;
            //Index
            singleSelectorStateInfoDto.Index = Index;
            //CorrespondingValue
            singleSelectorStateInfoDto.CorrespondingValue = CorrespondingValue;
            //ItemData
            singleSelectorStateInfoDto.ItemData = ItemData;
            //Copy
            singleSelectorStateInfoDto.Copy = Copy;

            // When LanguageTextInfos is null, the language list already on the transfer object is
            // left as it was, while the scalar fields above are still overwritten.
            if (null != LanguageTextInfos)
            {
                if (null == singleSelectorStateInfoDto.LanguageTextInfos)
                {
                    // A new list is made only when the transfer object has none, with its capacity
                    // set to the current number of language entries. An existing list is passed on
                    // unchanged.
                    singleSelectorStateInfoDto.LanguageTextInfos = new List<SingleSelectorLanguageTextInfoDto>(LanguageTextInfos.Count);
                }
                // The collection's Save fills the given list, so the transfer object ends up
                // holding the language texts in the collection's order.
                LanguageTextInfos.Save(singleSelectorStateInfoDto.LanguageTextInfos);
            }
        }
    }
}
