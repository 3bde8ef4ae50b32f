/*
 * Dialog view model for editing a switch component. It builds one tab per aspect of the SwitchInfo
 * model (switch actions, indicator states, tag text, graph, dynamic graph, control settings and
 * display settings), picks the opening tab, and maps location frames to those tabs. Each child
 * model is loaded from its part of SwitchInfo through an IoC-resolved view model and the project's
 * services. The instance stays subscribed to the event aggregator from construction until its view
 * closes, and passes tag-status and switch-action messages on to the tag and indicator tabs. On OK
 * it may resize the component to fit its tag, then updates or removes the component's operation
 * records before the base commit runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.Core;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Parts;
using FenviDor.Components.Text;
using FenviDor.GraphicsDesign;
using FenviDor.DAL;
using FenviDor.HMI;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.Switch;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.View;
using FenviDor.DBModel;
using ComponentSizeLimtFactory = FenviDor.Components.Text.ComponentSizeLimtFactory;

namespace FenviDor.Components.Parts.SwitchPart
{
    [ImmutableKey("SwitchComponentView")]
    public class SwitchViewModel : ComponentConductorBase<SwitchInfo>, IIndicatorAndTagConductor, 
        IHandle<TagStatusCountChangedMessage>, IHandle<SwitchActionsChangedMessage>
    {
        /// <summary>
        /// Kept for OK, which needs the project's language configuration and text library services
        /// to measure the tag.
        /// </summary>
        private readonly IHmiProject _project;
        /// <summary>
        /// Control settings tab, built from Model.ControlSettingsProperty with
        /// ControlSettings.None.
        /// </summary>
        private readonly ControlSettingsPropertyViewModel _controlSettingsPropertyViewModel;
        public SwitchSettingViewModel SwitchSettingViewModel { get; set; }
        /// <summary>
        /// When true, OK sizes the component to its tag text before committing; see OK for the
        /// padding and minimum.
        /// </summary>
        public bool AutoShowFirstSwitchActionSetting { get; set; }

        [NotNull]
        public GraphPropertyViewModel GraphPropertyViewModel { get; }

        /// <summary>
        /// Uses the project service's current project; the overload below throws
        /// ArgumentNullException if that is null.
        /// </summary>
        public SwitchViewModel(SwitchInfo item)
            : this(item, HmiServices.ProjectService.CurrentProject)
        { }

        public SwitchViewModel(SwitchInfo item, [NotNull]IHmiProject project)
            : base(item)
        {
            // Checked first because every child loader below reads its services from the project.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            _project = project;
            // Tab order matters: the switch settings are index 0 and the indicator is index 1,
            // which the selection fallback below relies on; Model is already set by base(item)
            // when this loader reads it.
            SwitchSettingViewModel = GetSwitchViewModel(project);
            Items.Add(SwitchSettingViewModel);
            Items.Add(GetIndicatorViewModel(item, project));
            Items.Add(this.GetTagViewModel(project));
            //添加图形属性
            this.GraphPropertyViewModel = new GraphPropertyViewModel(
                 this.Model.GraphProperty, new GraphPropertyViewNew());
            Items.Add(this.GraphPropertyViewModel);

            DynamicGraphViewModel dynamicGraphVM = new DynamicGraphViewModel(this.Model.DynamicGraphInfo, false);
            Items.Add(dynamicGraphVM);

            _controlSettingsPropertyViewModel = new ControlSettingsPropertyViewModel(Model.ControlSettingsProperty, ControlSettings.None, new ControlSettingsPropertyViewNew());
            Items.Add(_controlSettingsPropertyViewModel);

            this.Items.Add(new DisplaySettingsWithConditionViewModel(this.Model.DisplaySettings,false));

            // Opening tab: an indicator-only component starts on the indicator tab; otherwise, if
            // the switch is off but the indicator is on, Items[1] (the indicator) is chosen; in
            // any other case the base selection stays.
            if (Model.IsIndicator && IndicatorViewModel != null)
            {
                SelectedItem = IndicatorViewModel;
            }
            else if (!Model.SwitchSettings.UseSwitch && Model.Indicator.UseIndicator)
            {
                SelectedItem = Items[1];//状态条件设置
            }

            // Paired with the Unsubscribe in OnViewClosed, so the Handle methods receive messages
            // from construction until the view closes.
            EventAggregator.Subscribe(this);
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.SwitchPart.SwitchViewModel.Title}");
        }


        /// <summary>
        /// Sets the state row on the first TagPropertyViewModel among the tabs and activates it;
        /// First throws InvalidOperationException if no such item exists.
        /// </summary>
        public void SwitchToTagView(int id)
        {
            var firstTagPropayViewModel = Items.OfType<TagPropertyViewModel>().First();
            firstTagPropayViewModel.StateInfoSelectedIndex = id;
            this.ActivateItem(firstTagPropayViewModel);
        }

        /// <summary>
        /// Looked up by type on each read instead of stored; null when no TagViewModel is among the
        /// items, which Handle tolerates through ?.
        /// </summary>
        public TagViewModel TagViewModel
        {
            get { return Items.OfType<TagViewModel>().FirstOrDefault(); }
        }

        public IndicatorViewModel IndicatorViewModel
        {
            get { return Items.OfType<IndicatorViewModel>().FirstOrDefault(); }
        }

        /// <summary>
        /// Same pattern as SwitchToTagView, for the first IndicatorPropertyViewModel; First throws
        /// if none is present.
        /// </summary>
        public void SwitchToIndicatorView(int id)
        {
            var firstIndicator = Items.OfType<IndicatorPropertyViewModel>().First();
            firstIndicator.StateInfoSelectedIndex = id;
            this.ActivateItem(firstIndicator);
        }

        public IndicatorPropertyViewModel IndicatorVM { get; }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // Publishing the current action list lets subscribers, such as
            // Handle(SwitchActionsChangedMessage) below, bring the indicator in line with the
            // switch's actions when the view loads.
            if (Model.SwitchSettings != null && Model.SwitchSettings.UseSwitch)
            {
                EventAggregator.Publish(new SwitchActionsChangedMessage { Actions = Model.SwitchSettings.ActionList });
            }

            // Control settings are editable only while the switch is in use; both null checks
            // guard models that may be absent.
            if (Model.ControlSettingsProperty != null && Model.SwitchSettings != null)
            {
                Model.ControlSettingsProperty.IsEnabled = Model.SwitchSettings.UseSwitch;
            }
           
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            EventAggregator.Unsubscribe(this);
        }

        public override bool CanOK
        {
            get
            {
                // Example: base valid and no indicator model gives true; base valid with an
                // invalid indicator model gives false.
                if (!base.CanOK)
                {
                    return false;
                }
                if (this.IndicatorViewModel?.Model == null)
                {
                    return true;
                }
                return this.IndicatorViewModel.Model.IsValid;
            }
        }

        public override void OK()
        {
            if (AutoShowFirstSwitchActionSetting)
            {
                // Measures the minimum size the tag's text and animation need under the project's
                // language and text library settings.
                IComponentSizeLimt limt = ComponentSizeLimtFactory.CreateForTag(new TagPropertyInfoAdapter(Model.Tag),
                    GraphicsAnimationModel.ToAnimation(Model.Tag.Animation),
                                                              _project.Services.LanguageConfigurationService,
                                                              _project.Services.TextLibraryService);
                // Adds 20 of padding and clamps to at least 50: a MinWidth of 12 gives 32 and then
                // 50, while 80 gives 100; height follows the same rule.
                var minWidth = limt.MinWidth + 20;
                if (minWidth < 50)
                {
                    minWidth = 50;
                }
                var minHeight = limt.MinHeight + 20;
                if (minHeight < 50)
                {
                    minHeight = 50;
                }
                Model.DisplaySettings.Position.Width = minWidth;
                Model.DisplaySettings.Position.Height = minHeight;
            }


            // With the switch in use, the record text for this component is refreshed in the
            // current language from Model.Comment; otherwise the component's operation records are
            // removed.
            if (Model.SwitchSettings!= null && Model.SwitchSettings.UseSwitch == true)
            {
                LanguageInfo currentLanguage = Torvoto.Core.AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");
                OperationRecordDAL.UpdateOperationRecordTextLib(Model.UniqueId.ToString(), currentLanguage.SN, Model.Comment);
            }
            else
            {
                // All record data is read before the delete, so InsertAndUpdataDeleteInfo works
                // from rows that still include this component; only then are they deleted by
                // component id.
                Dictionary<string, List< RecordComponentInfo>> dic = OperationRecordDAL.GetAllOperationRecordComponentData();
                OperationRecordDAL.InsertAndUpdataDeleteInfo(Model.UniqueId.ToString(),dic);
                OperationRecordDAL.DeleteOperationRecordComponentByComponentId(Model.UniqueId.ToString());
            }

            // The base commit runs last, after the size and record changes.
            base.OK();
        }

        /// <summary>
        /// Turns the switch off for an indicator-only component; UseSwitch is the flag that
        /// OnViewLoaded and OK branch on.
        /// </summary>
        public void PerformFirstShownAction()
        {
            if (Model.IsIndicator)
            {
                Model.SwitchSettings.UseSwitch = false;
            }
        }

        protected override object CreateView()
        {
            return new ConductorBaseView(false, new System.Windows.Thickness(8), null, false);
        }

        /// <summary>
        /// Maps each SwitchLocationTable frame to the first tab of that type. All seven types are
        /// added in the constructor, so First finds them, and other frames go to the base class.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == SwitchLocationTable.SwitchProperty)
            {
                return Items.First(t => t is SwitchSettingViewModel);
            }
            if (locationFrame == SwitchLocationTable.Indicator)
            {
                return Items.First(t => t is IndicatorViewModel);
            }
            if (locationFrame == SwitchLocationTable.Graph)
            {
                return Items.First(t => t is GraphPropertyViewModel);
            }
            if (locationFrame == SwitchLocationTable.TagProperty)
            {
                return Items.First(t => t is TagViewModel);
            }
            if (locationFrame == SwitchLocationTable.ControlSettings)
            {
                return Items.First(t => t is ControlSettingsPropertyViewModel);
            }
            if (locationFrame == SwitchLocationTable.DynamicGraphInfo)
            {
                return Items.First(t => t is DynamicGraphViewModel);
            }
            if (locationFrame == SwitchLocationTable.DisplaySetting)
            {
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            }
            return base.LocateItem(locationFrame);
        }

        [NotNull]
        private static IndicatorViewModel GetIndicatorViewModel(SwitchInfo item, [NotNull]IHmiProject project)
        {
            IndicatorViewModel indicatorViewModel = IoC.Resolve<IndicatorViewModel>();
            indicatorViewModel.Model = IoC.Resolve<IndicatorInfo>().Load(item.Indicator, project.Services.DeviceService, project.Services.AddressLabelService, IoC.Resolve<IEventAggregator>(), false);
            return indicatorViewModel;
        }

        /// <summary>
        /// Reads Model.Tag, which base(item) has set before the constructor body calls this.
        /// </summary>
        private TagViewModel GetTagViewModel([NotNull]IHmiProject project)
        {
            TagViewModel tagViewModel = IoC.Resolve<TagViewModel>();
            tagViewModel.Model = IoC.Resolve<TagInfo>().Load(Model.Tag, project.Services.LanguageConfigurationService, project.Services.TextLibraryService);
            return tagViewModel;
        }

        /// <summary>
        /// Reads Model.SwitchSettings and loads it with the device and address-label services.
        /// </summary>
        private SwitchSettingViewModel GetSwitchViewModel([NotNull]IHmiProject project)
        {
            SwitchSettingViewModel switchSettingViewModel = IoC.Resolve<SwitchSettingViewModel>();
            switchSettingViewModel.Model = IoC.Resolve<SwitchSettingsInfo>().Load(Model.SwitchSettings, project.Services.DeviceService, project.Services.AddressLabelService);
            return switchSettingViewModel;
        }
        /// <summary>
        /// Passed on only when a TagViewModel exists; otherwise the message is dropped.
        /// </summary>
        public void Handle(TagStatusCountChangedMessage message)
        {
            TagViewModel?.Handle(message);
        }

        public void Handle(SwitchActionsChangedMessage message)
        {
            IndicatorViewModel?.Handle(message);
        }
    }

}
