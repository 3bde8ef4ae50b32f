/*
 * Holds one state of a switch-change part as a CSLA child object: an id, an index, a value and a
 * content string, plus a child collection of per-language texts. Instances come from CreatAsChild,
 * which starts with an empty language collection, or from FetchAsChild, which copies a
 * SwitchChangeStateInfoDto. Save writes the same fields back into a DTO the caller supplies. Add,
 * Insert and TryGetItemById forward to the language collection, so they need that collection to
 * have been set by create or fetch first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Csla;
using Torvoto.Annotations;
using Torvoto.Core;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Window;
using FenviDor.Model;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    [Serializable]
    public class SwitchChangeStateInfo : XmlModelBase<SwitchChangeStateInfo>,ISwitchChangeStateModel
    {
        #region Fields

        /// <summary>
        /// Each PropertyInfo registers a managed field with CSLA, which holds the value; the
        /// properties below store nothing themselves and read and write through GetProperty and
        /// SetProperty with these keys.
        /// </summary>
        public static readonly PropertyInfo<int> IdProperty = RegisterProperty<int>(c => c.Id);

        public static readonly PropertyInfo<string> IndexProperty = RegisterProperty<string>(c => c.Index);
        public static readonly PropertyInfo<string> ValueProperty = RegisterProperty<string>(c => c.Value);

        public static readonly PropertyInfo<string> ContentProperty = RegisterProperty<string>(c => c.Content);

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the language collection as an
        /// owned child of this state rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeLanguageTextInfoCollection> LanguageTextInfosrProperty = RegisterProperty<SwitchChangeLanguageTextInfoCollection>(c => c.LanguageTextInfos, RelationshipTypes.Child);
        #endregion

        #region Properties

        public int Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        public string Index
        {
            get { return GetProperty(IndexProperty); }
            set { SetProperty(IndexProperty, value); }
        }
        public string Value
        {
            get { return GetProperty(ValueProperty); }
            set { SetProperty(ValueProperty, value); }
        }
        public string Content
        {
            get { return GetProperty(ContentProperty); }
            set { SetProperty(ContentProperty, value); }
        }

        #region SwitchChangeLanguageTextInfos

        public SwitchChangeLanguageTextInfoCollection LanguageTextInfos
        {
            get { return GetProperty(LanguageTextInfosrProperty); }
            // The setter is private, so the collection is assigned only inside create and fetch,
            // under BypassPropertyChecks.
            private set { SetProperty(LanguageTextInfosrProperty, value); }
        }

        /// <summary>
        /// Returns whatever the collection's Add returns for the given language configuration; this
        /// state keeps no separate reference to the new item.
        /// </summary>
        public ISwitchChangeLanguageTextModel Add(FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem languageConfig)
        {
            return LanguageTextInfos.Add(languageConfig);
        }

        public ISwitchChangeLanguageTextModel Insert(int index,FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem languageConfig)
        {
            return LanguageTextInfos.Insert(index, languageConfig);
        }

        public ISwitchChangeLanguageTextModel TryGetItemById(int languageId)
        {
            return LanguageTextInfos.TryGetItemById(languageId);
        }

        /// <summary>
        /// The explicit implementation lets interface callers enumerate the texts as
        /// ISwitchChangeLanguageTextModel without seeing the concrete collection type or its
        /// mutating methods.
        /// </summary>
        System.Collections.Generic.IEnumerable<ISwitchChangeLanguageTextModel> ISwitchChangeStateModel.LanguageTextInfos
        {
            get { return LanguageTextInfos; }
        }

        #endregion
        #endregion
        #region Create Child
        //创建子对象
        public static SwitchChangeStateInfo CreatAsChild()
        {
            // DataPortal.CreateChild constructs the object and invokes Child_Create below, so
            // callers should use this factory rather than constructing the object directly.
            return DataPortal.CreateChild<SwitchChangeStateInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setter assign during construction without
            // running CSLA authorization and rule checks on each set.
            using (BypassPropertyChecks)
            {
                LanguageTextInfos = SwitchChangeLanguageTextInfoCollection.CreateAsChild();
            }
            // The base call comes after the assignment, so whatever the base does on create
            // already sees a non-null collection.
            base.Child_Create();
        }
        //读取实体类
        public static SwitchChangeStateInfo FetchAsChild(SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            // DataPortal.FetchChild passes the DTO to the private Child_Fetch below, which throws
            // on a null DTO.
            return DataPortal.FetchChild<SwitchChangeStateInfo>(switchChangeStateInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation()]
        private void Child_Fetch(SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            if (ReferenceEquals(switchChangeStateInfoDto, null)) throw new ArgumentNullException("switchChangeStateInfoDto");
            using (BypassPropertyChecks)
            {
                // The fields are copied one to one, with no check on the range of Id or the
                // content of the strings.
                Id = switchChangeStateInfoDto.Id;
                Index = switchChangeStateInfoDto.Index;
                Value = switchChangeStateInfoDto.Value;
                Content = switchChangeStateInfoDto.Content;
                // When the DTO carries no language list, LanguageTextInfos is given an empty
                // collection, so the delegating methods above work for such a state too.
                if (switchChangeStateInfoDto.LanguageTextInfos != null)
                    LanguageTextInfos = SwitchChangeLanguageTextInfoCollection.FetchAsChild(switchChangeStateInfoDto.LanguageTextInfos);
                else
                    LanguageTextInfos = SwitchChangeLanguageTextInfoCollection.CreateAsChild();
            }
        }

        //保存Info
        public void Save(SwitchChangeStateInfoDto switchChangeStateInfoDto)
        {
            // Overwrites Id, Index, Value and Content on a DTO the caller owns; nothing is
            // returned, and the caller reads the result from that DTO.
            if (ReferenceEquals(switchChangeStateInfoDto, null)) throw new ArgumentNullException("switchChangeStateInfoDto");
            switchChangeStateInfoDto.Id = Id;
            switchChangeStateInfoDto.Index = Index;
            switchChangeStateInfoDto.Value = Value;
            switchChangeStateInfoDto.Content = Content;
            // Create and fetch always set the collection, so the list is always written.
            if (!ReferenceEquals(LanguageTextInfos, null))
            {
                // A list already on the DTO is reused as it is; only when the list is null is a
                // new one made, with its capacity set to the current number of language entries,
                // so three entries give a capacity of three.
                if (ReferenceEquals(switchChangeStateInfoDto.LanguageTextInfos, null))
                    switchChangeStateInfoDto.LanguageTextInfos = new System.Collections.Generic.List<SwitchChangeLanguageTextInfoDto>(LanguageTextInfos.Count);

                // The collection writes its entries into that list.
                LanguageTextInfos.Save(switchChangeStateInfoDto.LanguageTextInfos);
            }
        }

        #endregion
    }
}
