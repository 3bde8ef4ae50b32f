/*
 * Defines a text library entry and the list that holds entries. An entry has a Guid, a name, a
 * pinyin abbreviation derived from the name, a stored state count and a list of per-state texts.
 * Entries are built from DTOs through DataPortal child fetch and written back by copying into
 * caller-supplied DTOs; the list saves one DTO per entry while reporting progress in a wait
 * dialog. A name rule rejects names that are empty, longer than 255 characters or repeated within
 * the parent list. After a removal the list re-runs that rule on the first broken entry, so a
 * duplicate that no longer exists stops being reported.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ICSharpCode.Core;

using Csla;
using Csla.Core;
using Csla.Rules;

using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Locating;
using FenviDor.Model;
using Torvoto.Helper;
using CommonRules = Csla.Rules.CommonRules;


namespace FenviDor.HMI
{
    // 文本条目（“文本内容”表格中的一个条目，以NAME唯一标识，可配置不同状态下文本内容）
    [Serializable]
    public class TextItemInfo : XmlModelBase<TextItemInfo>, ILocationDescriptor, INotifyPropertyChanged, ITextLibItem
    {
        #region Factory Methods

        /// <summary>
        /// Private so instances come only from the DataPortal factories below.
        /// </summary>
        private TextItemInfo()
        { 
        }
        public static TextItemInfo CreateAsChild()
        {
            // CreateChild runs Child_Create, which gives the new entry an empty state list.
            return DataPortal.CreateChild<TextItemInfo>();
        }
        #endregion
        
        #region Business Properties

        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        /// <summary>
        /// Returns the same list as TextStatusInfos, so it is null whenever that property has not
        /// been set.
        /// </summary>
        public IEnumerable<IStatefulTextCollection> StateTextCollection { get { return TextStatusInfos; } }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);
        /// <summary>
        /// 文本条目名字
        /// </summary>
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> PinyinNameProperty = RegisterProperty<string>(c => c.PinyinName);
        public string PinyinName
        {
            get{return GetProperty(PinyinNameProperty);}
            set{SetProperty(PinyinNameProperty,value);}
        }

        /// <summary>
        /// Stored apart from TextStatusInfos.Count. UpdateProperties sets it from the list, and
        /// fetch copies it from the DTO unchanged.
        /// </summary>
        public static readonly PropertyInfo<int> StatusCountProperty = RegisterProperty<int>(c => c.StatusCount);
        public int StatusCount
        {
            get { return GetProperty<int>(StatusCountProperty); }
            set { SetProperty(StatusCountProperty, value); }
        }
        public static readonly PropertyInfo<TextStatusInfoCollection> TextStatusInfosProperty = RegisterProperty<TextStatusInfoCollection>(c => c.TextStatusInfos);
        public TextStatusInfoCollection TextStatusInfos
        {
            get { return GetProperty(TextStatusInfosProperty); }
            set { SetProperty(TextStatusInfosProperty, value); }
        }
        #endregion

        #region Overrides
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Assigned under BypassPropertyChecks, so creating the list does not run rules or
                // Name-change handling.
                TextStatusInfos = TextStatusInfoCollection.CreateAsChild();
            }
            base.Child_Create();
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }
        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            AddTextItemNameRules();   
        }

        private void AddTextItemNameRules() 
        {
            // The checks run in order and stop at the first failure: empty, then length, then
            // duplicates. An empty name never reaches the duplicate check.
            var rule = new CommonRules.Lambda(
                           NameProperty,
                           (t) =>
                               {
                                   var textItem = t.Target as TextItemInfo;

                                   if (string.IsNullOrEmpty(textItem.Name))
                                   {
                                       t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.TextLib.TextItem.NameNull}"));
                                       return;
                                   }
                                   if (textItem.Name.Length > 255)
                                   {
                                       t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.TextLib.TextItem.NameLengthThan255}"));
                                       return;
                                   }
                                   // An entry that is not inside an IList of entries, for example
                                   // one not yet added, only gets the empty and length checks.
                                   var textItems = textItem.Parent as IList<TextItemInfo>;

                                   if (textItems == null)
                                   {
                                       return;
                                   }

                                   // string.Equals is ordinal and case-sensitive, so "Abc" and
                                   // "abc" are not duplicates. The result includes the entry
                                   // itself, which is why the threshold is above 1. Example: names
                                   // "A", "B", "A" give two matches for either "A", so both are
                                   // marked broken.
                                   var items = textItems.Where((p) => p.Name.Equals(textItem.Name)).ToList();
                                   if (items.Count > 1)
                                   {
                                       t.AddErrorResult(NameProperty,StringParser.Parse("${res:TextLib.CheckRule.Name.HasExisit}"));
                                   }
                               }
                               );
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// Public wrapper so the list can raise a Name change from outside. That change runs the
        /// override below and recomputes PinyinName.
        /// </summary>
        public void NamePropertyHasChanged()
        {
            PropertyHasChanged(NameProperty);
        }
        #endregion

        #region ILocationDescriptor Members

        string ILocationDescriptor.Location { get { return StringParser.Parse("${res:文本库条目}"); } }

        #endregion

        #region Fetchable

        public static TextItemInfo FetchAsChild(TextItemInfoDto textItemInfoDto)
        {
            return DataPortal.FetchChild<TextItemInfo>(textItemInfoDto);
        }
        /// <summary>
        /// DataPortal.FetchChild calls this method.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(TextItemInfoDto textItemInfoDto)
        {
            if (textItemInfoDto == null)
            {
                throw new ArgumentNullException("textItemInfoDto");
            }

            // For DTOs with Version below 1 and no pinyin, the pinyin is derived from the name.
            // This writes into the passed DTO. Save stamps Version 1, so entries that have been
            // saved once skip this step.
            if (textItemInfoDto.Version < 1 && string.IsNullOrEmpty(textItemInfoDto.PinyinName))
            {
                textItemInfoDto.PinyinName = Chinese2PinyinHelper.GetPinyin(textItemInfoDto.Name).Trim().ToString(CultureInfo.InvariantCulture);
            }
            // Under the bypass, assigning Name neither runs the name rule nor recomputes the
            // pinyin, so the loaded PinyinName stays as loaded.
            using (BypassPropertyChecks)
            {
                Id = textItemInfoDto.Id;
                Name = textItemInfoDto.Name;
                PinyinName = textItemInfoDto.PinyinName;
                StatusCount = textItemInfoDto.StatusCount;
                // If the DTO has no state list, TextStatusInfos stays unset, because fetch does
                // not run Child_Create.
                if (textItemInfoDto.TextStatusInfos != null)
                {
                    TextStatusInfos = TextStatusInfoCollection.FetchAsChild(textItemInfoDto.TextStatusInfos);
                }
            }
            OnFetched();
        }
        #endregion

        #region Savable

        /// <summary>
        /// Fills a DTO owned by the caller. The entry's state DTOs are appended to any list the DTO
        /// already holds.
        /// </summary>
        public void Save(TextItemInfoDto textItemInfoDto)
        {
            if (textItemInfoDto == null)
            {
                throw new ArgumentNullException("textItemInfoDto");
            }
            textItemInfoDto.Id = Id;
            textItemInfoDto.Name = Name;
            textItemInfoDto.PinyinName = PinyinName;
            textItemInfoDto.StatusCount = StatusCount;

            if (TextStatusInfos != null)
            {
                if (textItemInfoDto.TextStatusInfos == null)
                {
                    textItemInfoDto.TextStatusInfos = new List<TextStatusInfoDto>(TextStatusInfos.Count);
                }
                TextStatusInfos.Save(textItemInfoDto.TextStatusInfos);
            }

            // Marks the DTO as carrying its own pinyin, so the next fetch does not derive it
            // again.
            textItemInfoDto.Version = 1;
        }
        #endregion
        #region Custom Method

        /// <summary>
        /// 更新条目的拼音简写字符串和StateCount属性
        /// </summary>
        public void UpdateProperties()
        {
            // StatusCount is kept as loaded if TextStatusInfos is null, which can happen for
            // entries loaded without a state list.
            PinyinName = Chinese2PinyinHelper.GetPinyin(Name).Trim();
            if (TextStatusInfos != null)
                StatusCount = TextStatusInfos.Count;
        }
        #endregion
        /// <summary>
        /// Every checked change to Name also rewrites PinyinName. Because PinyinName is set through
        /// SetProperty, its own change notification fires as well.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if(property ==NameProperty)
                PinyinName = Chinese2PinyinHelper.GetPinyin(Name).Trim().ToString(CultureInfo.InvariantCulture); 
        }
    }

    // 文本条目列表类
    [Serializable]
    public class TextItemInfoCollection : XmlModelList<TextItemInfoCollection, TextItemInfo>
    {
        /// <summary>
        /// Not serialized and not part of undo state. It starts false, so removals skip the rule
        /// re-check until one of the overloads below has run and left it true.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _isNeedRuleCheck;
      
        #region Factory Methods
        private TextItemInfoCollection()
        { 
        }
        public static TextItemInfoCollection CreateAsChild()
        {
            return DataPortal.CreateChild<TextItemInfoCollection>();
        }

          
        /// <summary>
        /// Only the first entry with broken rules is re-checked. Example: two entries named "A" are
        /// both broken; after one is removed, the other is re-checked, finds a single match and
        /// clears its error. Raising the Name change afterwards updates bindings and recomputes the
        /// pinyin.
        /// </summary>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnCollectionChanged(e);
            if (_isNeedRuleCheck && e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                if (this.Any(t => t.BrokenRulesCollection.Count > 0))
                {
                    var firstBrokenItem = this.First(t => t.BrokenRulesCollection.Count > 0);
                    firstBrokenItem.CheckRules();
                    firstBrokenItem.NamePropertyHasChanged();
                }
            }
        }
        #endregion

        #region Fetchable
        public static TextItemInfoCollection FetchAsChild(IEnumerable<TextItemInfoDto> textItemInfoDtoList)
        {
            return DataPortal.FetchChild<TextItemInfoCollection>(textItemInfoDtoList);
        }
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IEnumerable<TextItemInfoDto> textItemInfoDtoList)
        {
            if (textItemInfoDtoList == null)
            {
                throw new ArgumentNullException("textItemInfoDtoList");
            }
            foreach (var textItemInfoDto in textItemInfoDtoList)
            {
                Add(TextItemInfo.FetchAsChild(textItemInfoDto));
            }
        }
        #endregion

        #region Savable
        public void Save(ICollection<TextItemInfoDto> textItemInfoDtoList)
        {
            if (textItemInfoDtoList == null)
            {
                throw new ArgumentNullException("textItemInfoDtoList");
            }

            // Both the dialog and the sub-task are disposed when the loop ends, including when a
            // save throws.
            using(var outwardMontior = Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(Services.Fs.StringParser.Parse("${res:FileSaving}"), false, false))
            using(var montior = outwardMontior.CreateSubTask(1.0))
            {
                int count = 0;
                foreach (var item in this)
                {
                    count++;
                    var textItemInfoDto = new TextItemInfoDto();
                    item.Save(textItemInfoDto);
                    textItemInfoDtoList.Add(textItemInfoDto);
                    // The fraction done after each entry, for example 3 of 4 entries gives 0.75.
                    // An empty list never enters the loop, so there is no division by zero.
                    montior.Progress = (double)count / Count;
                }
            }
        }
        #endregion

        /// <summary>
        /// Walks from entry to state to language text and returns null if any level is missing.
        /// SingleOrDefault throws if two states share an SN or two language texts share a
        /// LanguageSN.
        /// </summary>
        public string GetText(Guid id, int status, int languageSn)
        {
            var t =  this.FirstOrDefault(textItem => textItem.Id == id);
            var v = t == null || t.TextStatusInfos == null ? null : t.TextStatusInfos.SingleOrDefault(item => item.SN == status);
            var s = v == null ? null : v.LanguageTextInfos.SingleOrDefault(item => item.LanguageSN == languageSn);
            return s == null ? null : s.LanguageText;
        }
        /// <summary>
        /// The flag applies only to this one call. Afterwards it is set to true whatever its
        /// earlier value, and the same holds for the overloads below.
        /// </summary>
        public void Clear(bool isNeedRuleCheck)
        {
            _isNeedRuleCheck = isNeedRuleCheck;
            Clear();
            _isNeedRuleCheck = true;
        }
        public void Remove(TextItemInfo item, bool isNeedRuleCheck)
        {
            _isNeedRuleCheck = isNeedRuleCheck;
            Remove(item);
            _isNeedRuleCheck = true;
        }

        public void Add(TextItemInfo item, bool isNeedRuleCheck)
        {
            _isNeedRuleCheck = isNeedRuleCheck;
            Add(item);
            _isNeedRuleCheck = true;
        }

        public void RemoveAt(int index, bool isNeedRuleCheck)
        {
            _isNeedRuleCheck = isNeedRuleCheck;
            RemoveAt(index);
            _isNeedRuleCheck = true;
        }
    }

    
}
