/*
 * Holds one cursor term of a trend chart as a CSLA child object: an enable flag, a data item name,
 * a font color, a column spacing and a title. The title comes either from localized labels or from
 * a text-library item. CreateAsChild fills defaults, FetchAsChild loads a TrendChartCursorTermDto,
 * and Save copies the state back into a DTO. IsUse and IsUseLabel select which title source
 * applies, and the same switch drives the validation rule, the reference relations and
 * IsPropertyEffective. The TitleTxtLibId rule is rechecked whenever the object gains or loses its
 * project reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.TrendChartPart
{
    [Serializable]
    public class TrendChartCursorTermInfo : XmlModelBase<TrendChartCursorTermInfo>
    {
        #region 属性
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);
        public static readonly PropertyInfo<bool> IsUseProperty = RegisterProperty<bool>(c => c.IsUse);
        public static readonly PropertyInfo<string> DataItemNameProperty = RegisterProperty<string>(c => c.DataItemName);
        public static readonly PropertyInfo<string> FontColorProperty = RegisterProperty<string>(c => c.FontColor);
        public static readonly PropertyInfo<int> ColumnSpacingProperty = RegisterProperty<int>(c => c.ColumnSpacing);
        public static readonly PropertyInfo<Guid> TitleDescriptionIdProperty = RegisterProperty<Guid>(c => c.TitleDescriptionId);
        /// <summary>
        /// Registered as a Child relationship, so CSLA treats the collection as part of this
        /// object's graph and its item changes reach OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> LocalizedLanguageListProperty = RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.LocalizedLanguageList, RelationshipTypes.Child);
        public static readonly PropertyInfo<bool> IsUseLabelProperty = RegisterProperty<bool>(c => c.IsUseLabel);
        public static readonly PropertyInfo<Guid> TitleTxtLibIdProperty = RegisterProperty<Guid>(c => c.TitleTxtLibId);

        public ILanguageConfigurationService LanguageConfigurationService { get; private set; }
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }
        public bool IsUse
        {
            get { return GetProperty(IsUseProperty); }
            set { SetProperty(IsUseProperty, value); }
        }
        public string DataItemName
        {
            get { return GetProperty(DataItemNameProperty); }
            set { SetProperty(DataItemNameProperty, value); }
        }
        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }
        public int ColumnSpacing
        {
            get { return GetProperty(ColumnSpacingProperty); }
            set { SetProperty(ColumnSpacingProperty, value); }
        }
        public Guid TitleDescriptionId
        {
            get { return GetProperty(TitleDescriptionIdProperty); }
            set { SetProperty(TitleDescriptionIdProperty, value); }
        }
        public LocalizedTitleDescriptionCollection LocalizedLanguageList
        {
            get { return GetProperty(LocalizedLanguageListProperty); }
            set { SetProperty(LocalizedLanguageListProperty, value); }
        }

        public bool IsUseLabel
        {
            get { return GetProperty(IsUseLabelProperty); }
            set { SetProperty(IsUseLabelProperty, value); }
        }
        public Guid TitleTxtLibId
        {
            get { return GetProperty(TitleTxtLibIdProperty); }
            set { SetProperty(TitleTxtLibIdProperty, value); }
        }
        #endregion




        #region 静态工厂方法
        public static TrendChartCursorTermInfo CreateAsChild()
        {
            return DataPortal.CreateChild<TrendChartCursorTermInfo>();
        }
        /// <summary>
        /// Defaults are assigned inside BypassPropertyChecks so that rules and change notifications
        /// do not fire for each assignment. IsUseLabel starts true, so the empty TitleTxtLibId
        /// raises no error on a new term.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                Id = Guid.NewGuid();
                IsUse = true;
                DataItemName = "";
                FontColor = "Black";
                ColumnSpacing = 10;
                LocalizedLanguageList = LocalizedTitleDescriptionCollection.CreateAsChild();
                TitleTxtLibId = Guid.Empty;
                IsUseLabel = true;
            }
            // Called after all defaults are set, so the base creation logic sees a fully
            // initialized object.
            base.Child_Create();
        }

        #endregion
        #region 规则、校验

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // The validity of TitleTxtLibId depends on both flags, so toggling either one reruns
            // the rules attached to TitleTxtLibId.
            this.BusinessRules.AddRule(new Dependency(IsUseProperty, TitleTxtLibIdProperty));
            this.BusinessRules.AddRule(new Dependency(IsUseLabelProperty, TitleTxtLibIdProperty));
            // Example: with IsUse true and IsUseLabel false, an empty id gives the cannot-be-empty
            // error. A non-empty id that is missing from the current project's text library gives
            // the not-exist error. With IsUse false or IsUseLabel true, the rule adds nothing.
            var lambda = new Lambda(TitleTxtLibIdProperty, c =>
            {
                var info = c.Target as TrendChartCursorTermInfo;
                if (info == null)
                {
                    throw new ArgumentNullException("info");
                }

                if (!info.IsUse || info.IsUseLabel)
                {
                    return;
                }

                if (GuidExtension.IsEmpty(info.TitleTxtLibId))
                {
                    c.AddErrorResult(TitleTxtLibIdProperty, HistoryDataNormalChecker.TextLibItemCannotBeEmpty());
                    return;
                }

                // Looks up the currently loaded project at rule time, so the result can change
                // when the text library changes without this object changing.
                if (!HmiServices.ProjectService.CurrentProject.Services.TextLibService.TextItemExists(info.TitleTxtLibId))
                {
                    c.AddErrorResult(TitleTxtLibIdProperty, HistoryDataNormalChecker.TextLibItemNotExist());
                }
            });               
            this.BusinessRules.AddRule(lambda);
        }

        #endregion
        #region 引用

        /// <summary>
        /// The referenced text item may only now resolve, so the existence check is run again.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            BusinessRules.CheckRules(TitleTxtLibIdProperty);
        }

        /// <summary>
        /// Losing the reference can invalidate a previously valid TitleTxtLibId, so the rule is
        /// rechecked.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(TitleTxtLibIdProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // TitleTxtLibId is recorded as a text-library reference and the localized list as a
            // text-label reference. Both are tied to IsUse and IsUseLabel, the same switch that
            // decides which title source applies.
            referenceRelations.Add(new ReferenceRelationInfo(TitleTxtLibIdProperty, new[] { IsUseProperty,IsUseLabelProperty }, ReferenceTypes.TextLib));
            referenceRelations.Add(new ReferenceRelationInfo(LocalizedLanguageListProperty, new[] { IsUseProperty, IsUseLabelProperty }, ReferenceTypes.TextLabel));
        }
        #endregion
        #region IPropertyInfoEffectiveness
        /// <summary>
        /// Example: IsUse true with IsUseLabel false makes only TitleTxtLibId effective, IsUse true
        /// with IsUseLabel true makes only the localized list effective, and IsUse false makes
        /// neither effective.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TitleTxtLibIdProperty)
            {
                return IsUse && !IsUseLabel;
            }
            if (property == LocalizedLanguageListProperty)
            {
                return IsUse && IsUseLabel;
            }
            return base.IsPropertyEffective(property);
        }
        #endregion
        #region 重写
        /// <summary>
        /// Edits to an item's Value inside the list would otherwise be visible only on the item.
        /// They are re-raised as a change of LocalizedLanguageList itself so that bindings on this
        /// property refresh.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (LocalizedLanguageListProperty != null
                && e.PropertyChangedArgs != null
                && e.ChildObject is LocalizedTitleDescriptionItem &&
                LocalizedLanguageList.Contains(e.ChildObject as LocalizedTitleDescriptionItem) &&
                e.PropertyChangedArgs.PropertyName == "Value")
            {
                OnPropertyChanged(LocalizedLanguageListProperty.Name);
            }
        }
        #endregion
        #region 获取

        public static TrendChartCursorTermInfo FetchAsChild(TrendChartCursorTermDto trendChartScaleInfoDto)
        {
            return DataPortal.FetchChild<TrendChartCursorTermInfo>(trendChartScaleInfoDto);
        }
        [UsedImplicitly, ObfuscationAttribute]
        private void Child_Fetch(TrendChartCursorTermDto trendChartChannelInfoDto)
        {
            using (BypassPropertyChecks)
            {
                Id = trendChartChannelInfoDto.Id;
                IsUse = trendChartChannelInfoDto.IsUse;
                DataItemName = trendChartChannelInfoDto.DataItemName;
                FontColor = trendChartChannelInfoDto.FontColor;
                ColumnSpacing = trendChartChannelInfoDto.ColumnSpacing;
                // When the DTO carries no list, LocalizedLanguageList stays unassigned, and Save
                // then skips it because of its null check.
                if (trendChartChannelInfoDto.LocalizedLanguageList != null)
                {
                    LocalizedLanguageList = LocalizedTitleDescriptionCollection.FetchAsChild(trendChartChannelInfoDto.LocalizedLanguageList);
                }
                // The flags and id are loaded under BypassPropertyChecks, and this method runs no
                // rule check, so validation results are not produced here.
                TitleTxtLibId = trendChartChannelInfoDto.TitleTxtLibId;
                IsUseLabel = trendChartChannelInfoDto.IsUseLabel;
            }
        }
        #endregion
        #region 保存
        /// <summary>
        /// Writes into the DTO supplied by the caller rather than creating a new one, and returns
        /// nothing.
        /// </summary>
        public void Save(TrendChartCursorTermDto trendChartChannelInfoDto)
        {
            trendChartChannelInfoDto.Id = Id;
            trendChartChannelInfoDto.IsUse = IsUse;
            trendChartChannelInfoDto.DataItemName = DataItemName;
            trendChartChannelInfoDto.FontColor = FontColor;
            trendChartChannelInfoDto.ColumnSpacing = ColumnSpacing;
            if (LocalizedLanguageList != null)
            {
                // A new int-keyed dictionary is created, sized to the current item count, only
                // when the DTO has none; an existing dictionary is passed on to
                // LocalizedLanguageList.Save as it is.
                if (trendChartChannelInfoDto.LocalizedLanguageList == null)
                {
                    trendChartChannelInfoDto.LocalizedLanguageList = new Dictionary<int, string>(LocalizedLanguageList.Count);
                }
                LocalizedLanguageList.Save(trendChartChannelInfoDto.LocalizedLanguageList);
            }
            trendChartChannelInfoDto.TitleTxtLibId = TitleTxtLibId;
            trendChartChannelInfoDto.IsUseLabel = IsUseLabel;
        }
        #endregion
    }
}
