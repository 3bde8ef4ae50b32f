/*
 * Edits the control settings shared by a set of selected graphics in a dialog, then writes them
 * back to each graphic. The constructor builds a key-id-to-text table from the project's current
 * keyboard configuration, loads the selected graphics and subscribes to the edited settings
 * model's PropertyChanged. Every property change re-runs a chain of validation rules that sets
 * IsEnabled. Ok copies the model onto each graphic by its concrete type before closing; CanClose
 * removes the subscription, and Cancel closes without writing anything back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Torvoto.FsDataException;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.GraphicsDesign;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        #region #成员

        /// <summary>
        /// Backing field for IsEnabled; recomputed by OnModelPropertyChanged on each model change.
        /// </summary>
        private bool isEnabled;

        /// <summary>
        /// Graphics the dialog edits; Ok writes the settings into each of them.
        /// </summary>
        private List<IGraphic> componentInfos;

        /// <summary>
        /// Backing field for the string-to-string map exposed through the property named IGraphic.
        /// </summary>
        private Dictionary<string, string> graphicSettings;

        /// <summary>
        /// Key id to key text, taken from the current keyboard configuration in the constructor.
        /// </summary>
        private Dictionary<int, string> keyTexts;

        private ControlDisplayModel _controlModel;

        #endregion

        #region #属性

        /// <summary>
        /// Raises change notification only when the value actually changes, so repeated validation
        /// passes that reach the same result stay silent.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                NotifyOfPropertyChange("IsEnabled");
            }
        }

        /// <summary>
        ///     组件信息集合
        /// </summary>
        public List<IGraphic> ComponentInfos
        {
            get { return componentInfos; }
            set { componentInfos = value; }
        }

        public Dictionary<string, string> IGraphic
        {
            get { return graphicSettings; }
            set { graphicSettings = value; }
        }

        #endregion

        /// <summary>
        /// Sets the dialog title from a localized resource string each time the view is created.
        /// </summary>
        protected override object CreateView()
        {
            DisplayName =
                FenviDor.Services.Fs.StringParser.Parse(
                    "${res:FenviDor.Components.Part.ControlSettingsPropertyView.ControlSetting}");
            return new ControlSettingView();
        }

        public Dictionary<int, string> Keys
        {
            get { return keyTexts; }
            private set { keyTexts = value; }
        }

        public ControlDisplayModel ControlModel
        {
            get { return _controlModel; }
            set { _controlModel = value; }
        }

        /// <summary>
        /// Order matters here: the key table and the graphics are loaded first, and the model is
        /// hooked afterwards so validation only runs on later edits.
        /// </summary>
        public ControlSettingViewModel(IEnumerable<IGraphic> selectedGfx, ControlDisplayModel model)
        {
            // Read outside the try block, so a failure while reaching the keyboard info is not
            // rewrapped as FsDataErrorException.
            var keyboardInfo = FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;

            ControlModel = model;

            try
            {
                //获取按键信息
                Keys = new Dictionary<int, string>();
                // Uses the first configuration marked as current; if none is marked, Keys stays
                // empty and no error is raised.
                var config = keyboardInfo.KeyboardConfigs.FirstOrDefault(conf => conf.IsCurrentConfig);
                if (config != null)
                foreach (var keyInfo in config.GetKeyConfigSettings())
                {
                    // Dictionary.Add throws on a repeated key id, and the catch below turns that
                    // into the data error.
                    Keys.Add(keyInfo.Id, keyInfo.Text);
                }
            }
            catch (Exception)
            {
                // Any exception raised while building the key table is replaced by this localized
                // error, and the original exception is not passed on.
                throw new FsDataErrorException(StringParser.Parse("${res:DriveNotFoundException}"));
            }

            LoadComponentInfos(selectedGfx);

            if (Model != null)
            {
                // Unsubscribed in CanClose, so the handler lives only as long as the dialog.
                Model.PropertyChanged += OnModelPropertyChanged;
                // Attaches the current project's context only when the model has none, leaving an
                // existing context in place.
                if (Model.ProjectContext == null)
                    Model.EnableReference(FsProjectService.CurrentProject.ProjectContext);
            }
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name returns early without revalidating, and IsEnabled keeps its
            // previous value.
            if (e.PropertyName == "") return;

            // Starts out enabled, and each rule below can switch it off and return, so the first
            // failing rule decides the result.
            IsEnabled = true;

            if (GetEnableType(Model) == ControlSettingsEnableType.Condition)
            {
                var visibilityInfo = GetVisibilityInfo2(Model);
                if (visibilityInfo != null)
                    SetVisibilityEnabled(visibilityInfo, true);
                else
                {
                    IsEnabled = false;
                    SetVisibilityEnabled(visibilityInfo, false);
                }

                // In condition mode, at least one of user level, user permission or logic must be
                // chosen; if all three are off, the control is disabled.
                if (!ReadControlUserLevel(visibilityInfo) && !ReadControlUserPermission(visibilityInfo) &&
                    !ReadControlLogic(visibilityInfo))
                {
                    IsEnabled = false;
                    return;
                }

                // A selected user level needs a minimum enable level of 0 or more; for example, -1
                // disables it.
                if (ReadControlUserLevel(visibilityInfo) && ReadMinEnableLevel(visibilityInfo) < 0)
                {
                    IsEnabled = false;
                    return;
                }

                // A selected permission needs a value greater than 0; a value of 0 disables the
                // control.
                if (ReadControlUserPermission(visibilityInfo) && ReadSelectedPermission(visibilityInfo) <= 0)
                {
                    IsEnabled = false;
                    return;
                }

                // Logic mode needs at least one condition in the visibility info's collection.
                if (ReadControlLogic(visibilityInfo) &&
                    GetConditionCount(GetConditionCollection(visibilityInfo)) <= 0)
                {
                    IsEnabled = false;
                    return;
                }
            }

            // The before and after notice rules all work the same way: when the flag is set, the
            // address must exist and its device id must not be Guid.Empty. For example, if the
            // bit-before flag is on but no device is chosen, the control is disabled.
            if (ReadNoticeBitBeforeFlag(Model))
            {
                var beforeBitAddress = GetBeforeBitAddress(Model);
                if (beforeBitAddress == null || GetDeviceId(beforeBitAddress) == Guid.Empty)
                {
                    IsEnabled = false;
                    return;
                }
            }

            if (ReadNoticeWordBeforeFlag(Model))
            {
                var beforeWordAddress = GetBeforeWordAddress2(Model);
                if (beforeWordAddress == null || GetDeviceId(beforeWordAddress) == Guid.Empty)
                {
                    IsEnabled = false;
                    return;
                }
            }

            // A macro that runs before the action is enabled but has no macro chosen (Guid.Empty)
            // disables the control.
            if (ReadTriggerMacroBeforeFlag(Model) && GetTriggerMacroBefore(Model) == Guid.Empty)
            {
                IsEnabled = false;
                return;
            }

            if (ReadNoticeBitAfterFlag(Model))
            {
                var afterBitAddress = GetAfterBitAddress2(Model);
                if (afterBitAddress == null || GetDeviceId(afterBitAddress) == Guid.Empty)
                {
                    IsEnabled = false;
                    return;
                }
            }

            if (ReadNoticeWordAfterFlag(Model))
            {
                var afterWordAddress = GetAfterWordAddress2(Model);
                if (afterWordAddress == null || GetDeviceId(afterWordAddress) == Guid.Empty)
                {
                    IsEnabled = false;
                    return;
                }
            }

            if (ReadTriggerMacroAfterFlag(Model) && GetTriggerMacroAfter(Model) == Guid.Empty)
            {
                IsEnabled = false;
                return;
            }

            // The sound rule applies only when the sound visibility string equals "Visible" and
            // play sound is on; in that case a missing audio id disables the control.
            if (GetSoundVisibility(Model) == Visibility.Visible.ToString() && ReadPlaySound(Model) &&
                GetAudioToPlay(Model) == Guid.Empty)
                IsEnabled = false;
        }

        /// <summary>
        /// Writes the single edited model into every selected graphic.
        /// </summary>
        public void Ok()
        {
            var info = Model;
            // Each graphic is matched against the types in this order, and continue ensures only
            // the first match is applied; graphics of any other type are left unchanged.
            foreach (var component in ComponentInfos)
            {
                var numericCharInfo = component as NumericCharInfo;
                if (numericCharInfo != null)
                {
                    // The DTO is rebuilt from the model for each numeric character graphic, so no
                    // settings object is shared between them.
                    var dto = PropertyInfoToPropertyInfoDto(info);
                    SetNumericCharControlSettingsData(numericCharInfo, BuildControlSettingsData(dto));
                    continue;
                }

                var sliderInfo = component as SliderInfo;
                if (sliderInfo != null)
                {
                    SetSliderControlSettingInfo(sliderInfo, info);
                    continue;
                }

                var slidingInfo = component as SlidingInfo;
                if (slidingInfo != null)
                {
                    SetSlidingControlSettings(slidingInfo, info);
                    continue;
                }

                var singleSelectorInfo = component as SingleSelectorInfo;
                if (singleSelectorInfo != null)
                {
                    SetSingleSelectorControlSettingsProperty(singleSelectorInfo, info);
                    continue;
                }

                var switchChangeInfo = component as SwitchChangeInfo;
                if (switchChangeInfo != null)
                {
                    SetSwitchChangeControlSettingsProperty(switchChangeInfo, info);
                    continue;
                }

                var switchInfo = component as SwitchInfo;
                if (switchInfo != null)
                {
                    SetSwitchControlSettingsProperty(switchInfo, info);
                    continue;
                }

                var windowSelectorInfo = component as WindowSelectorInfo;
                if (windowSelectorInfo != null)
                {
                    SetWindowSelectorControlSettingsProperty(windowSelectorInfo, info);
                    continue;
                }

                var table = component as TableInfo;
                if (table != null)
                {
                    SetTableControlSettingInfo(table, info);
                    continue;
                }

                var video = component as MediaPlayerInfo;
                if (video != null)
                {
                    SetMediaPlayerControlSettingsProperty(video, info);
                    continue;
                }

                var recipe = component as RecipeDisplayInfo;
                if (recipe != null)
                    SetRecipeDisplayControlSettings(recipe, info);
            }
            // Closes with a true result only after every graphic has been updated.
            TryClose(true);
        }
        
        public override void CanClose(Action<bool> callback)
        {
            // Detaches the validation handler before the base class decides whether to close.
            Model.PropertyChanged -= OnModelPropertyChanged;
            base.CanClose(callback);
        }

        public void Cancel()
        {
            // Closes without writing the model into any graphic.
            TryClose();
        }

        public void IsNoticeBitAddressBeforeChanged()
        {
            // Forces the rules for this address property to re-run and refreshes the model, so the
            // page updates after the matching notice flag changes; the three methods below do the
            // same for their own addresses.
            InvokeCheckRules(Model, ControlSettingsPropertyInfo.BeforeBitAddressProperty); //强制让属性页面进行更新操作.
            InvokeRefresh(Model);
        }

        public void IsNoticeWordAddressBeforeChanged()
        {
            InvokeCheckRules(Model, ControlSettingsPropertyInfo.BeforeWordAddressProperty); //强制让属性页面进行更新操作.
            InvokeRefresh(Model);
        }

        public void IsNoticeBitAddressAfterChanged()
        {
            InvokeCheckRules(Model, ControlSettingsPropertyInfo.AfterBitAddressProperty); //强制让属性页面进行更新操作.
            InvokeRefresh(Model);
        }

        public void IsNoticeWordAddressAfterChanged()
        {
            InvokeCheckRules(Model, ControlSettingsPropertyInfo.AfterWordAddressProperty); //强制让属性页面进行更新操作.
            InvokeRefresh(Model);
        }
    }
}
