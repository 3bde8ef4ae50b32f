/*
 * Builds the tabbed property editor for a numeric/character element. The constructor loads each
 * settings section from its matching part of the NumericCharInfo model, wraps it in a child view
 * model and adds it to the conductor's Items. While the view is open, change handlers on the
 * model's normal data, encoding and font style keep the sections in step. The operation mode
 * (numeric or character, display or input) drives several of them: whether control settings are
 * shown, the ASCII-only font flag, and the window title. OK updates operation records and checks
 * the conditional display settings, passing to the base OK only when they are complete.
 */
namespace FenviDor.Components.Parts.NumericCharPart
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Core;
    using Torvoto.Services;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.Hmi;
    using FenviDor.HMI;
    using FenviDor.Hmi.Components.Parts.CommunicationSetting;
    using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
    using FenviDor.Hmi.Components.Parts.DynamicGraph;
    using FenviDor.Hmi.Components.Parts.NumericChar.CharSet;
    using FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard;
    using FenviDor.Hmi.Components.Parts.NumericChar.Message;
    using FenviDor.Hmi.Components.Parts.NumericChar.NormalInfo;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Font;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Project;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;
    using ICSharpCode.Core;
    using FenviDor.View;
    using FenviDor.DAL;

    using StringParser = ICSharpCode.Core.StringParser;
    using FSStringParser = FenviDor.Services.Fs.StringParser;
    using MessageService = FenviDor.Services.Fs.MessageService;
    using FenviDor.DBModel;
    using Infrastructure = Torvoto.Infrastructure;
    using ConditionControl = FenviDor.Hmi.ConditionControl;

    [ImmutableKey("NumericCharComponentView")]
    public class NumericCharViewModel : ComponentConductorBase<NumericCharInfo>
    {
        private readonly NumericCharCharSettingViewModel _charSetting;
        private readonly NumericCharNormalViewModel normalSetting;
        private readonly NewFontWithPostionViewModel _fontSetting;
        private readonly ControlSettingsViewModel _controlSettings;
        /// <summary>
        /// Host window of the loaded view, found in OnViewLoaded; it stays null until then, so
        /// title updates check it first.
        /// </summary>
        private Window _window;

        [NotNull]
        public NumericCharKeyBoardViewModel KeyBoardSetting { get; }

        [NotNull]
        public GraphPropertyViewModel GraphPropertyViewModel { get; }

        public NumericCharViewModel(NumericCharInfo item)
            : base(item)
        {
            // Sections are added in a fixed order, but LocateItem finds them by type, not by
            // position.
            normalSetting = GetNumericCharNormalViewModel(HmiServices.ProjectService.CurrentProject);
            Items.Add(normalSetting);

            _charSetting = GetNumericCharCharSetViewModel(HmiServices.ProjectService.CurrentProject);
            Items.Add(_charSetting);

            KeyBoardSetting = GetNumericCharKeyBoardViewModel(HmiServices.ProjectService.CurrentProject);
            Items.Add(KeyBoardSetting);

            _fontSetting = GetNumericCharFontSetViewModel();
            Items.Add(_fontSetting);

            // Unlike the other sections, the graph tab is built directly over
            // Model.GraphicsesProperty instead of being resolved from IoC and loaded.
            GraphPropertyViewModel = new GraphPropertyViewModel(Model.GraphicsesProperty, new GraphPropertyViewNew(), false, null);
            Items.Add(GraphPropertyViewModel);
            Items.Add(GetDynamicGraphViewModel());

            _controlSettings = GetControlSettingsViewModel(HmiServices.ProjectService.CurrentProject);
            Items.Add(_controlSettings);
            // Control settings only apply to input modes: NumericInput or CharInput shows the tab,
            // and the display modes hide it. NormalData_PropertyChanged repeats this rule when the
            // mode changes.
            _controlSettings.IsVisible = item.NormalData.OperationAttrib == OperationAttrib.NumericInput ||
                                         item.NormalData.OperationAttrib == OperationAttrib.CharInput;

            Items.Add(GetCommunicationSettingViewModel());
            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false));
            // Called once, after every section exists and IsOnlyAscii is set; the change handlers
            // make the same call after later edits.
            _fontSetting.NotifyChange();
        }

        /// <summary>
        /// Each Get* helper resolves a new view model and info object from IoC. Load then fills the
        /// info object from the matching part of Model, passing the project's device and
        /// address-label services.
        /// </summary>
        private ControlSettingsViewModel GetControlSettingsViewModel([NotNull]IHmiProject project)
        {
            var vm = Infrastructure.IoC.Resolve<ControlSettingsViewModel>();
            // Minimum press time and sound options are switched off for this element's control
            // settings.
            vm.CanMinPressTime = false;
            vm.CanSoundSettings = false;
            vm.Model = Infrastructure.IoC.Resolve<ControlSettingsInfo>().Load(Model.ControlSettingsData, project.Services.DeviceService, project.Services.AddressLabelService);

            return vm;
        }

        public bool FirstShow { get; set; }

        private NumericCharNormalViewModel GetNumericCharNormalViewModel([NotNull]IHmiProject project)
        {
            var vm = Infrastructure.IoC.Resolve<NumericCharNormalViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<NumericCharNormalInfo>().Load(Model.NormalData, project.Services.DeviceService, project.Services.AddressLabelService);
            // The data type comes from NumericSetingData, a different part of the model from the
            // NormalData loaded above.
            vm.DataType = Model.NumericSetingData.DataType;
            return vm;
        }

        private NumericCharCharSettingViewModel GetNumericCharCharSetViewModel([NotNull]IHmiProject project)
        {
            var vm = Infrastructure.IoC.Resolve<NumericCharCharSettingViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<NumericCharCharSettingInfo>().Load(Model.CharSettingData, project.Services.DeviceService, project.Services.AddressLabelService);
            // Seeds the initial mode; NormalData_PropertyChanged copies later changes across.
            vm.OperationAttrib = Model.NormalData.OperationAttrib;
            return vm;
        }

        private NewFontWithPostionViewModel GetNumericCharFontSetViewModel()
        {
            var vm = Infrastructure.IoC.Resolve<NewFontWithPostionViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<NewFontWithPostionInfo>().Load(Model.FontData);
            // The font is ASCII-only in either numeric mode, whatever the encoding; in character
            // modes it follows the encoding. Example: CharInput with an encoding whose IsOnlyAscii
            // is false gives false, while NumericDisplay gives true.
            vm.IsOnlyAscii = Model.NormalData.OperationAttrib == OperationAttrib.NumericDisplay
                             || Model.NormalData.OperationAttrib == OperationAttrib.NumericInput
                             || Model.CharSettingData.Encoding.IsOnlyAscii;
            return vm;
        }

        private NumericCharKeyBoardViewModel GetNumericCharKeyBoardViewModel(IHmiProject project)
        {
            var vm = Infrastructure.IoC.Resolve<NumericCharKeyBoardViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<NumericCharKeyBoardInfo>().Load(Model.KeyBoardData, project.Services.DeviceService, project.Services.AddressLabelService);
            // The keyboard section also starts from the current mode and is updated on mode
            // changes.
            vm.OperationAttrib = Model.NormalData.OperationAttrib;
            return vm;
        }

        private CommunicationSettingViewModel GetCommunicationSettingViewModel()
        {
            // Reads the current project itself instead of taking it as a parameter like the
            // helpers above.
            var project = HmiServices.ProjectService.CurrentProject;
            var vm = Infrastructure.IoC.Resolve<CommunicationSettingViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<CommunicationSettingInfo>().Load(Model.CommunicationSettingData, project.Services.DeviceService, project.Services.AddressLabelService);
            return vm;
        }

        private DynamicGraphViewModel GetDynamicGraphViewModel()
        {
            var project = HmiServices.ProjectService.CurrentProject;
            var vm = Infrastructure.IoC.Resolve<DynamicGraphViewModel>();
            vm.Model = Infrastructure.IoC.Resolve<DynamicGraphInfo>().Load(Model.DynamicGraphData, project.Services.DeviceService, project.Services.AddressLabelService);
            return vm;
        }

        protected override string GetTitleName()
        {
            // The title is a resource string chosen by operation mode.
            switch (Model.NormalData.OperationAttrib)
            {
                case OperationAttrib.NumericDisplay:
                    return FSStringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_NumericDisplay}");
                case OperationAttrib.NumericInput:
                    return FSStringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_NumericInput}");
                case OperationAttrib.CharDisplay:
                    return FSStringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_CharDisplay}");
                case OperationAttrib.CharInput:
                    return FSStringParser.Parse("${res:FenviDor.Components.Parts.NumericCharCommonPropertyInfo.OPAttrib_CharInput}");
            }

            // Reached only for an OperationAttrib outside the four handled cases, giving an empty
            // title.
            return string.Empty;
        }

        public override void OK()
        {
            #region Update Operation Record Comment
            // Input modes keep an operation-record text entry for this component, updated with
            // Model.Comment under the current language's SN. All other modes remove the
            // component's operation records.
            if (Model.NormalData.OperationAttrib == OperationAttrib.CharInput || Model.NormalData.OperationAttrib == OperationAttrib.NumericInput)
            {
                var language = AppService.Invoke<LanguageInfo>("GetCurrentLanguageInfo");

                OperationRecordDAL.UpdateOperationRecordTextLib(
                    Model.UniqueId.ToString(),
                    language.SN,
                    Model.Comment);
            }
            else
            {
                // All record component data is read before either call, and the insert/update step
                // runs before the component's records are deleted.
                Dictionary<string, List<RecordComponentInfo>> allParentRecordComDatasDict = OperationRecordDAL.GetAllOperationRecordComponentData();

                OperationRecordDAL.InsertAndUpdataDeleteInfo(Model.UniqueId.ToString(), allParentRecordComDatasDict);

                OperationRecordDAL.DeleteOperationRecordComponentByComponentId(Model.UniqueId.ToString());
            }
            #endregion
            // Validation only runs when the display settings are conditional and a condition
            // object exists. A null anywhere along the chain, or another EffectiveType, goes
            // straight to base.OK.
            if (Model.DisplaySettings != null
                && Model.DisplaySettings.Settings != null
                && Model.DisplaySettings.Settings.ConditionControl != null
                && Model.DisplaySettings.Settings.ConditionControl.EffectiveType == ConditionControl.EffectiveType.Condition
                && Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition != null)
            {
                // At least one of user level, user permission or logic control must be chosen.
                // Returning here skips base.OK, so the edit is not confirmed.
                if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsUserLevel == false
                   && Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsUserPermission == false
                   && Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsLogicControl == false)
                {
                    string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                    string hintMessage = StringParser.Parse("${res:请至少选择一种控制条件。}");
                    MessageService.ShowMessage(incorrectMessage + hintMessage);
                    return;
                }
                // Each chosen condition must be complete. Example: with IsUserLevel true and
                // MinLevel = -1, the null check passes, MinLevel < 0 fails, the message is shown
                // and the method returns.
                if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsUserLevel)
                {
                    if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.UserLevelCondition == null)
                    {
                        string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                        string hintMessage = StringParser.Parse("${res:UserLevel_SelectUserLevel}");
                        MessageService.ShowMessage(incorrectMessage + hintMessage);
                        return;
                    }

                    if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.UserLevelCondition.MinLevel < 0)
                    {
                        string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                        string hintMessage = StringParser.Parse("${res:UserLevel_SelectUserLevel}");
                        MessageService.ShowMessage(incorrectMessage + hintMessage);
                        return;
                    }
                }

                // A permission condition needs an object whose PermissionId is zero or more; a
                // missing object or PermissionId -1 fails.
                if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsUserPermission)
                {
                    if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.UserPermissionCondition == null
                       || Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.UserPermissionCondition.PermissionId < 0)
                    {
                        string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                        string hintMessage = FSStringParser.Parse("${res:FenviDor.Components.GraphicsVisibilityInfo.SelectUserPermissions}");
                        MessageService.ShowMessage(incorrectMessage + hintMessage);
                        return;
                    }
                }

                // A logic condition needs at least one entry in LogicConditionItems. An empty list
                // fails with the same message as a missing condition.
                if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.IsLogicControl)
                {
                    if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition == null)
                    {
                        string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                        string hintMessage = FSStringParser.Parse("${res:FenviDor.Components.GraphicsVisibilityInfo.LeastOneCondition}");
                        MessageService.ShowMessage(incorrectMessage + hintMessage);
                        return;
                    }
                    if (Model.DisplaySettings.Settings.ConditionControl.EffectiveCondition.LogicControlCondition.LogicConditionItems.Count <= 0)
                    {
                        string incorrectMessage = StringParser.Parse("${res:FenviDor.Global.UserInfo.Display.settings.incorrect}");
                        string hintMessage = FSStringParser.Parse("${res:FenviDor.Components.GraphicsVisibilityInfo.LeastOneCondition}");
                        MessageService.ShowMessage(incorrectMessage + hintMessage);
                        return;
                    }
                }
            }
            // Reached only when no conditional display is set or every chosen condition has passed
            // its checks.
            base.OK();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Handlers are attached when the view opens, not in the constructor; OnViewClosed
            // detaches the NormalData and Encoding handlers.
            Model.NormalData.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(NormalData_PropertyChanged);
            Model.CharSettingData.Encoding.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(Encoding_PropertyChanged);
            Model.FontData.FontWithStyle.PropertyChanged += FontWithStyle_PropertyChanged;
        }

        private void FontWithStyle_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Switching the font-style option makes the character section refresh; the
            // null-conditional covers a missing section.
            if (e.PropertyName == "UseFontStyle")
            {
                _charSetting?.Notify();
            }
        }

        private void Encoding_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the encoding's ASCII-only flag is copied to the font section. Any encoding
            // property change then refreshes the font section.
            if (e.PropertyName == "IsOnlyAscii")
            {
                _fontSetting.IsOnlyAscii = Model.CharSettingData.Encoding.IsOnlyAscii;
            }
            _fontSetting.NotifyChange();
        }

        private void NormalData_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A mode change is first pushed to each section that holds the mode. Then
            // control-settings visibility, the ASCII-only flag, the title and the keyboard rules
            // are recomputed.
            if (e.PropertyName == "OperationAttrib")
            {
                if (normalSetting != null)
                    normalSetting.OperationAttrib = Model.NormalData.OperationAttrib;
                if (_charSetting != null)
                    _charSetting.OperationAttrib = Model.NormalData.OperationAttrib;
                if (KeyBoardSetting != null)
                    KeyBoardSetting.OperationAttrib = Model.NormalData.OperationAttrib;
                if (Model.NormalData.OperationAttrib == OperationAttrib.NumericInput
                    || Model.NormalData.OperationAttrib == OperationAttrib.CharInput)
                {
                    _controlSettings.IsVisible = true;
                }
                else
                {
                    _controlSettings.IsVisible = false;
                }
                // Same rule as the constructor's IsOnlyAscii: numeric modes are always ASCII-only,
                // and character modes follow the encoding. Here the result is published on the
                // event aggregator instead of being set on the font section.
                if (Model.NormalData.OperationAttrib == OperationAttrib.NumericInput
                    || Model.NormalData.OperationAttrib == OperationAttrib.NumericDisplay)
                {
                    EventAggregator.Publish(new NumericCharIsOnlyAsciiChangedMessage(true));
                }
                else
                {
                    EventAggregator.Publish(new NumericCharIsOnlyAsciiChangedMessage(Model.CharSettingData.Encoding.IsOnlyAscii));
                }
                // _window is null until the view has loaded, so a change made before that leaves
                // the title as it is.
                if (_window != null)
                {
                    _window.Title = GetTitleName();
                }
                // Keyboard rules are rechecked for the new mode; if any link in the chain is null,
                // nothing runs.
                KeyBoardSetting?.Model?.KeyBoard?.KeyBoardSetting?.CheckRules();
            }
            else if (e.PropertyName == "IsPassWord")
            {
                // The password flag is forwarded to the normal section as UsePasseord.
                if (normalSetting != null)
                    normalSetting.UsePasseord = Model.NormalData.IsPassWord;
            }
            // Runs for every NormalData property change, including names not handled above.
            _fontSetting.NotifyChange();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // A new delegate over the same instance method compares equal to the one added, so -=
            // removes the handler attached in OnViewOpened.
            Model.NormalData.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(NormalData_PropertyChanged);
            Model.CharSettingData.Encoding.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(Encoding_PropertyChanged);
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // The view is cast to FrameworkElement and its ancestors are searched for the hosting
            // Window, which is kept for title updates.
            _window = FindWindow((FrameworkElement)view);
        }

        /// <summary>
        /// Recurses up the logical Parent chain, one level per call, until it reaches an element
        /// that is a Window, and returns that window.
        /// </summary>
        private Window FindWindow(FrameworkElement element)
        {
            if (element is Window)
                return element as Window;
            return FindWindow((FrameworkElement)element.Parent);
        }

        protected override object CreateView()
        {
            // The shared tab host view is used with an 8-pixel margin, as the other element dialogs use it
            // (the view has no cancel-bar switch).
            return new ConductorBaseView(false, new Thickness(8), null, false);
        }

        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each frame maps to the first item of the matching type, and First throws if Items
            // holds none. The common and number-format frames both land on the normal section, and
            // unmatched frames go to the base.
            if (locationFrame == NumericCharLocationTable.NumericCharCommon)
                return Items.First(t => t is NumericCharNormalViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharNumberFormatSetting)
                return Items.First(t => t is NumericCharNormalViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharCharSet)
                return Items.First(t => t is NumericCharCharSettingViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharFont)
                return Items.First(t => t is NewFontWithPostionViewModel);
            if (locationFrame == NumericCharLocationTable.Graph)
                return Items.First(t => t is GraphPropertyViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharDisplaySetting)
                return Items.First(t => t is DisplaySettingsWithConditionViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharKeyboardSetting)
                return Items.First(t => t is NumericCharKeyBoardViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharControlSetting)
                return Items.First(t => t is ControlSettingsViewModel);
            if (locationFrame == NumericCharLocationTable.DynamicGraphInfo)
                return Items.First(t => t is DynamicGraphViewModel);
            if (locationFrame == NumericCharLocationTable.NumericCharCommunicationSetting)
                return Items.First(t => t is CommunicationSettingViewModel);
            return base.LocateItem(locationFrame);
        }
    }
}
