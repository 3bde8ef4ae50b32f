/*
 * Holds one alert-and-event entry as a CSLA child business object and moves it to and from an
 * AlertAndEventItemDto. New items come from CreateAsChild, which sets defaults in Child_Create.
 * Loaded items come from FetchAsChild, which copies the DTO in Child_Fetch, and Save writes the
 * state back. A lambda rule checks TitleDescriptionId only while the item is referenced, visible,
 * enabled and not using a label. Dependency rules and the OnReferenced/OnUnReferenced overrides
 * re-run that rule whenever one of those inputs changes. IsPropertyEffective and the text-library
 * reference relation apply the same visible, enabled and no-label condition.
 */
using System;
using System.Reflection;
using FenviDor.Model;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Components.Parts.AlertAndEventPart;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Reference;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Torvoto;

namespace FenviDor.Components.Parts.AlertAndEventPart
{
    [Serializable]
    public class AlertAndEventItem : XmlModelBase<AlertAndEventItem>, IAlertAndEventItemModel
    {
        #region Properties

        /// <summary>
        /// 功能：获取或设置报警和事件条目的可视状态
        /// </summary>
        public bool IsVisible
        {
            get { return GetProperty(IsVisibleProperty); }
            set { SetProperty(IsVisibleProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsVisibleProperty =
                RegisterProperty<bool>(c => c.IsVisible);

        /// <summary>
        /// 功能：获取或设置是否允许客户端操作员修改条目的可见性
        /// </summary>
        public bool CanUserChangeVisibility
        {
            get { return GetProperty(CanUserChangeVisibilityProperty); }
            set { SetProperty(CanUserChangeVisibilityProperty, value); }
        }
        public static readonly PropertyInfo<bool> CanUserChangeVisibilityProperty =
                RegisterProperty<bool>(c => c.CanUserChangeVisibility);

        /// <summary>
        /// 多语言文本库标题描述
        /// </summary>
        /// <value>
        /// The title description.
        /// </value>
        public LocalizedTitleDescriptionCollection TitleDescription
        {
            get { return GetProperty(TitleDescriptionProperty); }
            private set { SetProperty(TitleDescriptionProperty, value); }
        }
        public static readonly PropertyInfo<LocalizedTitleDescriptionCollection> TitleDescriptionProperty =
                RegisterProperty<LocalizedTitleDescriptionCollection>(c => c.TitleDescription, RelationshipTypes.Child);

        /// <summary>
        /// 功能：获取和设置报警和事件条目的标题描述字符串ID
        /// </summary>
        public System.Guid TitleDescriptionId
        {
            get { return GetProperty(TitleDescriptionIdProperty); }
            set { SetProperty(TitleDescriptionIdProperty, value); }
        }
        public static readonly PropertyInfo<System.Guid> TitleDescriptionIdProperty =
                RegisterProperty<System.Guid>(c => c.TitleDescriptionId);

        /// <summary>
        /// Gets or sets the type of the alert and.
        /// </summary>
        /// <value>
        /// The type of the alert and.
        /// </value>
        public AlertAndEventTypes AlertAndEventType
        {
            get { return GetProperty(AlertAndEventTypeProperty); }
            set { SetProperty(AlertAndEventTypeProperty, value); }
        }
        public static readonly PropertyInfo<AlertAndEventTypes> AlertAndEventTypeProperty =
                RegisterProperty<AlertAndEventTypes>(c => c.AlertAndEventType);

        /// <summary>
        /// 功能：获取或设置报警和事件条目是否使用了标签
        /// </summary>
        public bool UseLabel
        {
            get { return GetProperty(UseLabelProperty); }
            set { SetProperty(UseLabelProperty, value); }
        }
        public static readonly PropertyInfo<bool> UseLabelProperty =
                RegisterProperty<bool>(c => c.UseLabel);

        /// <summary>
        /// Gets or sets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool IsEnabled
        {
            get { return GetProperty(IsEnabledProperty); }
            set { SetProperty(IsEnabledProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsEnabledProperty =
                RegisterProperty<bool>(c => c.IsEnabled);

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Private so that instances are only built through the DataPortal factories below, which
        /// call Child_Create or Child_Fetch.
        /// </summary>
        private AlertAndEventItem()
        { }

        #endregion Constructors

        #region CSLA Actons

        /// <summary>
        /// 创建数据的新实例（该实例用于XmlModelBase类中）。
        /// </summary>
        public static AlertAndEventItem CreateAsChild()
        {
            return DataPortal.CreateChild<AlertAndEventItem>();
        }

        /// <summary>
        /// BypassPropertyChecks lets these assignments skip authorization and rule checks during
        /// setup. IsEnabled, TitleDescriptionId and AlertAndEventType keep their type defaults.
        /// Because IsEnabled starts false, the TitleDescriptionId rule returns early on a fresh
        /// item and reports no error until IsEnabled is set.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                IsVisible = true;
                CanUserChangeVisibility = true;

                TitleDescription =
                    LocalizedTitleDescriptionCollection.CreateAsChild();

                UseLabel = true;
            }

            base.Child_Create();
        }

        /// <summary>
        /// Edits inside TitleDescription's items would not otherwise surface as a change of
        /// TitleDescription itself. This raises PropertyChanged for it, but only when the changed
        /// property is "Value" and the child belongs to this item's own collection. Other child
        /// changes pass through base handling only.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            if (TitleDescription != null &&
                e.PropertyChangedArgs != null &&
                e.ChildObject is LocalizedTitleDescriptionItem &&
                TitleDescription.Contains((LocalizedTitleDescriptionItem)e.ChildObject) &&
                e.PropertyChangedArgs.PropertyName == "Value")
            {
                OnPropertyChanged(TitleDescriptionProperty.Name);
            }
        }

        #endregion CSLA Actons

        #region Business Rules

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // The lambda rule below reads IsVisible, UseLabel and IsEnabled, so each of these
            // dependencies re-runs it when that flag changes. Without them, a stale error could
            // remain on TitleDescriptionId.
            BusinessRules.AddRule(new Dependency(
                IsVisibleProperty,
                TitleDescriptionIdProperty));
            
            BusinessRules.AddRule(new Dependency(
                UseLabelProperty,
                TitleDescriptionIdProperty));

            BusinessRules.AddRule(new Dependency(
                IsEnabledProperty,
                TitleDescriptionIdProperty));

            // Checks run in order: unreferenced items pass, then hidden, labelled or disabled
            // items pass, then an empty id fails. Finally, an id the project's text library does
            // not contain also fails. For example, visible=true, UseLabel=false, IsEnabled=true
            // and an empty id gives the "select an entry" error.
            BusinessRules.AddRule(new Lambda(
                TitleDescriptionIdProperty,
                c =>
                {
                    var info = c.Target as AlertAndEventItem;
                    if (info == null)
                    {
                        // The rule is only meaningful for this type, so a foreign target is
                        // treated as a hard failure rather than silently passing.
                        throw new ArgumentNullException("info");
                    }
                    if (!info.IsReferenced) return;
                    if (!info.IsVisible || info.UseLabel || !info.IsEnabled) return;

                    if (info.TitleDescriptionId.IsEmpty())
                    {
                        c.AddErrorResult(TitleDescriptionIdProperty, StringParser.Parse("${res:请选择一个文本库条目。}"));
                        return;
                    }

                    // With no ProjectContext the existence lookup is skipped, so a non-empty id
                    // then always passes.
                    if (info.ProjectContext != null &&
                        !info.ProjectContext.Services.TextLibService.TextItemExists(info.TitleDescriptionId))
                    {
                        c.AddErrorResult(TitleDescriptionIdProperty, StringParser.Parse("${res:引用的文本库条目不存在。}"));
                    }
                }));
        }

        #endregion Business Rules

        /// <summary>
        /// IsReferenced is the rule's first guard, so the check is re-run when the item becomes
        /// referenced to bring up errors it was suppressing.
        /// </summary>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);

            BusinessRules.CheckRules(TitleDescriptionIdProperty);
        }

        /// <summary>
        /// Re-running here clears errors, because an unreferenced item always passes the rule.
        /// </summary>
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();

            BusinessRules.CheckRules(TitleDescriptionIdProperty);
        }

        /// <summary>
        /// Registers TitleDescriptionId as a text-library reference that depends on IsVisible,
        /// UseLabel and IsEnabled, the same properties the validation rule reads.
        /// </summary>
        protected override void InitializeReferenceRelations(
            IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            referenceRelations.Add(
                new ReferenceRelationInfo(
                    TitleDescriptionIdProperty,
                    new IPropertyInfo[] { IsVisibleProperty, UseLabelProperty, IsEnabledProperty },
                    ReferenceTypes.TextLib)
                );
        }

        /// <summary>
        /// Mirrors the rule's condition without the IsReferenced check. TitleDescriptionId only
        /// counts when the item is visible, enabled and not using a label; for example,
        /// UseLabel=true makes it ineffective.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == TitleDescriptionIdProperty)
            {
                return IsVisible && (!UseLabel) && IsEnabled;
            }

            return base.IsPropertyEffective(property);
        }

        #region Csla Fetch/Save Methods

        public static AlertAndEventItem FetchAsChild(AlertAndEventItemDto alertAndEventItemDto)
        {
            return DataPortal.FetchChild<AlertAndEventItem>(alertAndEventItemDto);
        }

        [UsedImplicitly, Obfuscation(Exclude = true)]
        private void Child_Fetch(AlertAndEventItemDto alertAndEventItemDto)
        {
            // A null DTO is rejected before BypassPropertyChecks is entered, so no partial state
            // is written.
            if (alertAndEventItemDto == null)
            {
                throw new ArgumentNullException("alertAndEventItemDto");
            }

            using (BypassPropertyChecks)
            {
                // A DTO with Version below 1 that holds ConfirmMethod is rewritten to
                // ConfirmationType on the DTO itself, before FromDto converts it.
                if (alertAndEventItemDto.Version < 1 && alertAndEventItemDto.AlertAndEventType == AlertAndEventTypesDto.ConfirmMethod)
                {
                    alertAndEventItemDto.AlertAndEventType = AlertAndEventTypesDto.ConfirmationType;
                }

                IsVisible = alertAndEventItemDto.IsVisible;
                CanUserChangeVisibility = alertAndEventItemDto.CanUserChangeVisibility;

                // When the DTO has no TitleDescription the property stays unset, which is why Save
                // and OnChildChanged test it for null. IsEnabled is not read from the DTO, so it
                // keeps its default after a fetch.
                if (alertAndEventItemDto.TitleDescription != null)
                {
                    TitleDescription = LocalizedTitleDescriptionCollection.FetchAsChild(alertAndEventItemDto.TitleDescription);
                }

                TitleDescriptionId = alertAndEventItemDto.TitleDescriptionId;
                AlertAndEventType = alertAndEventItemDto.AlertAndEventType.FromDto();
                UseLabel = alertAndEventItemDto.UseLabel;
            }
        }

        /// <summary>
        /// Fills the caller's DTO in place rather than returning a new one. IsEnabled is not
        /// written.
        /// </summary>
        public void Save(AlertAndEventItemDto alertAndEventItemDto)
        {
            if (alertAndEventItemDto == null)
            {
                throw new ArgumentNullException("alertAndEventItemDto");
            }

            alertAndEventItemDto.IsVisible = IsVisible;
            alertAndEventItemDto.CanUserChangeVisibility = CanUserChangeVisibility;

            if (TitleDescription != null)
            {
                // An existing dictionary is reused and passed to TitleDescription.Save. A new one
                // is sized to the collection's Count.
                if (alertAndEventItemDto.TitleDescription == null)
                {
                    alertAndEventItemDto.TitleDescription = new Dictionary<int, string>(TitleDescription.Count);
                }

                TitleDescription.Save(alertAndEventItemDto.TitleDescription);
            }

            alertAndEventItemDto.TitleDescriptionId = TitleDescriptionId;
            alertAndEventItemDto.AlertAndEventType = AlertAndEventType.ToDto();
            alertAndEventItemDto.UseLabel = UseLabel;

            // Stamping Version 1 means a later fetch of this DTO skips the ConfirmMethod remapping
            // in Child_Fetch.
            alertAndEventItemDto.Version = 1;
        }

        #endregion Csla Fetch/Save Methods
    }
}
