/*
 * Models display text that comes either from a text library (LocalizedTextLibId) or from
 * per-language entries (LocalizedLanguageList), plus the language currently shown. Load copies a
 * LocalizedTextsData record without running rules. Afterwards, a change to UsingType fires
 * TextUsingTypeRule, which clears the property of the mode left behind and restores what the other
 * mode held before, using the two _pre fields as memory. Reload re-applies the stored Data to undo
 * edits, and InitLocalizedTexts builds a default per-language instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Models.Components.Common.LocalizedLanguage;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Components.Text;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Services;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.LocalizedLanguage
{
    /// <summary>
    /// 本地化文本信息。
    /// </summary>
    public class LocalizedTextsInfo : DataModelBase<LocalizedTextsInfo, LocalizedTextsData>
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Library id remembered when switching to the per-language mode, so that switching back to
        /// TextLib restores it; null until the first such switch.
        /// </summary>
        private Guid? _preLocalizedTextLibId;
        /// <summary>
        /// Snapshot of the per-language entries taken when switching to TextLib; on switching back
        /// it gains any newly configured languages and becomes the source of the new list. ToList
        /// copies the list, but the entries are the same objects.
        /// </summary>
        private List<LocalizedLanguageInfo> _preLocalizedLanguageList;

        /// <summary>
        /// 属性：当前语言id
        /// </summary>
        public static readonly PropertyInfo<int> CurrentLanguageProperty = RegisterProperty<int>(c=>c.CurrentLanguage);
        public int CurrentLanguage
        {
            get { return GetProperty(CurrentLanguageProperty); }
            set { SetProperty(CurrentLanguageProperty, value); }
        }

        /// <summary>
        /// 属性：使用类型（文本库或标签）
        /// </summary>
        public static readonly PropertyInfo<TextUsingType> UsingTypeProperty = RegisterProperty<TextUsingType>(c=>c.UsingType);
        public TextUsingType UsingType
        {
            get { return GetProperty(UsingTypeProperty); }
            set { SetProperty(UsingTypeProperty, value); }
        }
        
        /// <summary>
        /// 属性：本地化文本库id
        /// </summary>
        public static readonly PropertyInfo<Guid?> LocalizedTextLibIdProperty = RegisterProperty<Guid?>(c=>c.LocalizedTextLibId);
        public Guid? LocalizedTextLibId
        {
            get { return GetProperty(LocalizedTextLibIdProperty); }
            set { SetProperty(LocalizedTextLibIdProperty, value); }
        }

        /// <summary>
        /// 属性：本地化语言列表
        /// </summary>
        public static readonly PropertyInfo<LocalizedLanguageInfoList> LocalizedLanguageListProperty = RegisterProperty<LocalizedLanguageInfoList>(c=>c.LocalizedLanguageList, RelationshipTypes.Child);
        [CanBeNull]
        public LocalizedLanguageInfoList LocalizedLanguageList
        {
            get { return GetProperty(LocalizedLanguageListProperty); }
            set { SetProperty(LocalizedLanguageListProperty, value); }
        }

        public LocalizedTextsInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
        }

        public LocalizedTextsInfo Load([NotNull] LocalizedTextsData data)
        {
            Data = data ?? throw new ArgumentNullException("data");
            using (BypassPropertyChecks)
            {
                CurrentLanguage = data.CurrentLanguage;
                UsingType = data.UsingType;
                LocalizedTextLibId = data.LocalizedTextLibId;
                // The language list is loaded only in the per-language mode and only when the data
                // has one; otherwise the property keeps its previous value, which is null on a
                // fresh instance.
                if (UsingType == TextUsingType.LocalizedLanguageList && data.LocalizedLanguageList != null)
                {
                    LocalizedLanguageList = _resolver.Resolve<LocalizedLanguageInfoList>().Load(data.LocalizedLanguageList);
                }
            }
            
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The rule runs when UsingType changes through its setter; the bypass in Load keeps it
            // from running while loading.
            BusinessRules.AddRule(new TextUsingTypeRule());
        }

        /// <summary>
        /// Sets every property back from the stored Data, discarding edits made since, then raises
        /// a change notification for all properties so bindings refresh.
        /// </summary>
        public void Reload()
        {
            Load(Data);
            OnUnknownPropertyChanged();
        }

        #region 静态方法

        public static LocalizedTextsInfo InitLocalizedTexts()
        {
            // Resolved from the global IoC container; with no open project or no language
            // configuration it is returned without Load being called.
            var localizedTexts = IoC.Resolve<LocalizedTextsInfo>();
            var languageConfig = HmiServices.ProjectService.CurrentProject?.Services.LanguageConfigurationService;
            if (languageConfig == null)
            {
                return localizedTexts;
            }
            //加载默认设置
            localizedTexts.Load(new LocalizedTextsData(new LocalizedTextsDto
            {
                UsingType = TextUsingTypeDto.LocalizedLanguageList,
                CurrentLanguage = 1,
                LocalizedLanguageList = languageConfig.Languages.Select(t=> new LocalizedLanguageDto { LanguageId = t.Id, Text = String.Empty}).ToList()
            }));
            return localizedTexts;
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Rule on UsingType that lists LocalizedTextLibId and LocalizedLanguageList as affected
        /// properties, so its output values can replace both when the mode changes.
        /// </summary>
        private class TextUsingTypeRule : PropertyRule
        {
            public TextUsingTypeRule() : base(UsingTypeProperty)
            {
                AffectedProperties.Add(LocalizedTextLibIdProperty);
                AffectedProperties.Add(LocalizedLanguageListProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var localizedTexts = (LocalizedTextsInfo)context.Target;
                // Switching to TextLib: snapshot the current entries (null if there is no list),
                // restore the remembered library id, and clear the list.
                if (localizedTexts.UsingType == TextUsingType.TextLib)
                {
                    localizedTexts._preLocalizedLanguageList = localizedTexts.LocalizedLanguageList?.ToList();
                    localizedTexts.AddOutValueAndSyncData(context, LocalizedTextLibIdProperty, localizedTexts._preLocalizedTextLibId);
                    localizedTexts.AddOutValueAndSyncData(context, LocalizedLanguageListProperty, null);
                }
                else if (localizedTexts.UsingType == TextUsingType.LocalizedLanguageList)
                {
                    // Switching to the per-language mode: remember the library id and clear it.
                    // Without a language configuration the method returns here and the list keeps
                    // its value.
                    localizedTexts._preLocalizedTextLibId = localizedTexts.LocalizedTextLibId;
                    localizedTexts.AddOutValueAndSyncData(context, LocalizedTextLibIdProperty, null);

                    var languageConfig = HmiServices.ProjectService.CurrentProject?.Services.LanguageConfigurationService;
                    if (languageConfig == null)
                    {
                        return;
                    }
                    if (localizedTexts._preLocalizedLanguageList == null)
                    {
                        localizedTexts._preLocalizedLanguageList = new List<LocalizedLanguageInfo>();
                    }
                    
                    //增加新增加的语言
                    foreach (var language in languageConfig.Languages)
                    {
                        // Each configured language the snapshot lacks gets an empty-text entry;
                        // entries for languages no longer configured stay. E.g. snapshot {1, 2}
                        // with configured {1, 2, 3} gives {1, 2, 3}.
                        if (!localizedTexts._preLocalizedLanguageList.Any(t => t.LanguageId == language.Id))
                        {
                            localizedTexts._preLocalizedLanguageList.Add(localizedTexts._resolver.Resolve<LocalizedLanguageInfo>().Load(new LocalizedLanguageData(new LocalizedLanguageDto
                            {
                                LanguageId = language.Id,
                                Text = String.Empty
                            })));
                        }
                    }
                    // The new list is built from each entry's Data record through SaveTo, so it
                    // holds newly loaded items rather than the snapshot objects themselves.
                    var localizedLanguages = localizedTexts._preLocalizedLanguageList.Select(t=>t.Data.SaveTo());
                    localizedTexts.AddOutValueAndSyncData(context, LocalizedLanguageListProperty, localizedTexts._resolver.Resolve<LocalizedLanguageInfoList>().Load(new LocalizedLanguageDataList(localizedLanguages)));
                }
            }
        }

        #endregion
    }
}
