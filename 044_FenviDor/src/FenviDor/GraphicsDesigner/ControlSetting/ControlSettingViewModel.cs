/*
 * Runs the control-settings dialog for a set of selected graphics. The constructor loads key texts
 * from the current project's active keyboard configuration and stores the selected graphics. It
 * also subscribes to the edited settings model, so each named property change reruns the checks in
 * OnModelPropertyChanged, which set IsEnabled. Ok copies the edited settings onto each selected
 * graphic according to its concrete type and closes with a true result, while Cancel closes
 * without copying. CanClose removes the model subscription, so the handler added in the
 * constructor stops running once a close is requested.
 */
using System;
using System.ComponentModel;
using System.Linq;
using FenviDor.Components;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.VideoMediaPart;
using FenviDor.Components.Parts.WindowSelectorPart;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using FenviDor.HMIWizard.Configurations;
using Torvoto.FsDataException;
using System.Collections.Generic;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    /// <summary>
    ///     ControlSettingViewModel.cs: ViewModel - ControlSetting
    /// </summary>
    public partial class ControlSettingViewModel : DialogScreenBase<ControlSettingsPropertyInfo>
    {
        private bool isEnabled;

        /// <summary>
        /// Holds the result of the last run of the checks in OnModelPropertyChanged; the setter
        /// raises the IsEnabled notification only when the value actually changes.
        /// </summary>
        public bool IsEnabled
        {
            get { return this.isEnabled; }
            set
            {
                if (this.isEnabled == value) return;
                this.isEnabled = value;
                this.NotifyOfPropertyChange("IsEnabled");
            }
        }

        /// <summary>
        /// 親ウィンドウから受け取った図形情報
        /// </summary>
        private List<IGraphic> componentInfos;

        private Dictionary<string, string> graphicProperties;

        /// <summary>
        /// Maps each keyboard key Id to its display text; it is filled once in the constructor and
        /// can only be replaced from inside this class.
        /// </summary>
        private Dictionary<int, string> keyTexts;

        private ControlDisplayModel controlModel;

        /// <summary>
        /// 部品設定一覧
        /// </summary>
        public List<IGraphic> ComponentInfos
        {
            get { return this.componentInfos; }
            set
            {
                this.componentInfos = value;
            }
        }

        /// <summary>
        /// Returns the stored dictionary itself, not a copy, so callers that change it change this
        /// view model's map.
        /// </summary>
        public Dictionary<string, string> IGraphic
        {
            get { return this.graphicProperties; }
            set { this.graphicProperties = value; }
        }

        protected override object CreateView()
        {
            // DisplayName is set when the view is created, using a translated resource string,
            // before the view instance is returned.
            this.DisplayName = "${res:FenviDor.Components.Part.ControlSettingsPropertyView.ControlSetting}".Translate();
            return new ControlSettingView();
        }

        /// <summary>
        /// キーボードのキー情報
        /// </summary>
        public Dictionary<int, string> Keys
        {
            get { return this.keyTexts; }
            private set { this.keyTexts = value; }
        }

        /// <summary>
        /// ControlSettingViewModel
        /// </summary>
        /// <param name="selectedGfx"> コンポーネント情報 </param>
        /// <param name="model"> Editor情報 </param>
        public ControlSettingViewModel(IEnumerable<IGraphic> selectedGfx, ControlDisplayModel model)
        {
            // This read sits outside the try block, so a failure while reaching the current
            // project's keyboard info propagates unchanged instead of being wrapped.
            var keyboardInfo = FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;
            ControlModel = model;

            // Any exception in the lookup, including an ArgumentException from Add when two key
            // settings share an Id, is replaced by an FsDataErrorException carrying a resource
            // message; the original exception is not attached.
            try
            {
                Keys = new Dictionary<int, string>();
                var hmiConfig =
                    keyboardInfo.KeyboardConfigs.FirstOrDefault(x => x.ID == keyboardInfo.KeyboardID);
                // When no keyboard config matches the current keyboard model, Keys stays empty and
                // the key loop below is skipped.
                if (hmiConfig != null)
                foreach (var item in hmiConfig.GetKeyConfigSettings())
                {
                    Keys.Add(item.Id, item.Text);
                }
            }
            catch (Exception)
            {
                throw new FsDataErrorException(StringParser.Parse("${res:DriveNotFoundException}"));
            }
            //画面、部品情報のセット
            this.SetComponentInfos(selectedGfx);
            // The handler is attached only here and detached in CanClose. A model with no project
            // context is bound to the current project's context before the dialog uses it.
            if (this.Model != null)
            {
                this.Model.PropertyChanged += this.OnModelPropertyChanged;
                if (this.Model.ProjectContext == null)
                {
                    this.Model.EnableReference(FsProjectService.CurrentProject.ProjectContext);
                }
            }
        }

        #region ControlModel
        /// <summary>
        /// Gets or sets the control model.
        /// </summary>
        /// <value>
        /// The control model.
        /// </value>
        public ControlDisplayModel ControlModel
        {
            get { return this.controlModel; }
            set { this.controlModel = value; }
        }

        #endregion

        /// <summary>
        /// Recomputes IsEnabled from scratch: it starts at true, and each rule that fails sets
        /// false and usually returns. A change notification with an empty property name is ignored
        /// and leaves IsEnabled as it was.
        /// </summary>
        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "")
            {
                return;
            }

            // If IsEnabled was already false and a rule fails, this pass raises two notifications
            // (false to true, then back to false).
            this.IsEnabled = true;

            // In Condition mode, at least one of user level, user permission or logic must be
            // chosen, and each chosen one needs a usable value. For example, user level with
            // minimum -1 fails while 0 passes, and permission 0 fails while 1 passes.
            if (GetEnableType(this.Model) == ControlSettingsEnableType.Condition)
            {
                var visibilityInfo = GetVisibilityInfo2(this.Model);
                if (visibilityInfo != null)
                {
                    SetVisibilityEnabled(visibilityInfo, true);
                }
                else
                {
                    // There is no return here, so the remaining checks still run; none of them
                    // sets IsEnabled back to true, so it stays false.
                    this.IsEnabled = false;
                    SetVisibilityEnabled(visibilityInfo, false);
                }

                if (!GetControlUserLevel(visibilityInfo) && !GetControlUserPermission(visibilityInfo) && !GetControlLogic(visibilityInfo))
                {
                    this.IsEnabled = false;
                    return;
                }

                if (GetControlUserLevel(visibilityInfo) && GetMinEnableLevel2(visibilityInfo) < 0)
                {
                    this.IsEnabled = false;
                    return;
                }

                if (GetControlUserPermission(visibilityInfo) && GetSelectedPermission(visibilityInfo) <= 0)
                {
                    this.IsEnabled = false;
                    return;
                }

                // Logic counts only when its condition collection holds at least one condition.
                if (GetControlLogic(visibilityInfo) && GetConditionCount(GetConditionCollection(visibilityInfo)) <= 0)
                {
                    this.IsEnabled = false;
                    return;
                }
            }

            // Each enabled before or after bit or word notice needs an address object whose device
            // Id is not Guid.Empty; a null address fails the same way.
            if (GetNoticeBitAddressBefore(this.Model))
            {
                if (GetBeforeBitAddress(this.Model) == null || GetAddressDeviceId(GetBeforeBitAddress(this.Model)) == Guid.Empty)
                {
                    this.IsEnabled = false;
                    return;
                }
            }

            if (GetNoticeWordAddressBefore2(this.Model))
            {
                if (GetBeforeWordAddress(this.Model) == null || GetAddressDeviceId(GetBeforeWordAddress(this.Model)) == Guid.Empty)
                {
                    this.IsEnabled = false;
                    return;
                }
            }

            // A macro trigger flag needs only a non-empty macro Guid; no address object is
            // involved.
            if (GetTriggerMacroBeforeFlag(this.Model) && GetTriggerMacroBefore(this.Model) == Guid.Empty)
            {
                this.IsEnabled = false;
                return;
            }

            if (GetNoticeBitAddressAfter(this.Model))
            {
                if (GetAfterBitAddress2(this.Model) == null || GetAddressDeviceId(GetAfterBitAddress2(this.Model)) == Guid.Empty)
                {
                    this.IsEnabled = false;
                    return;
                }
            }

            if (GetNoticeWordAddressAfter2(this.Model))
            {
                if (GetAfterWordAddress(this.Model) == null || GetAddressDeviceId(GetAfterWordAddress(this.Model)) == Guid.Empty)
                {
                    this.IsEnabled = false;
                    return;
                }
            }

            if (GetTriggerMacroAfterFlag(this.Model) && GetTriggerMacroAfter(this.Model) == Guid.Empty)
            {
                this.IsEnabled = false;
                return;
            }

            // The sound visibility string is compared with the string form of Visibility.Visible.
            // The rule applies only when sound is visible and playback is on, and it is the last
            // rule, so no return follows.
            if (GetSoundVisibility(this.Model) == System.Windows.Visibility.Visible.ToString()
                && GetPlaySound(this.Model)
                && GetAudioToPlay(this.Model) == Guid.Empty)
            {
                this.IsEnabled = false;
            }
        }

        public void Ok()
        {
            var component = this.Model;
            // The type tests form an else-if chain, so an item matching several of them gets only
            // the first branch's settings. Items matching none are left untouched.
            foreach (var item in ComponentInfos)
            {
                // NumericCharInfo alone receives data built from a DTO copy of the model rather
                // than the model itself.
                if (item is NumericCharInfo)
                    SetNumericCharControlSettings((NumericCharInfo)item, BuildControlSettingsData(PropertyInfoToPropertyInfoDto(component)));
                else if (item is SliderInfo)
                    SetSliderControlSettings((SliderInfo)item, component);
                else if (item is SlidingInfo)
                    SetSlidingControlSettings((SlidingInfo)item, component);
                else if (item is SingleSelectorInfo)
                    SetSingleSelectorControlSettings((SingleSelectorInfo)item, component);
                else if (item is SwitchChangeInfo)
                    SetSwitchChangeControlSettings((SwitchChangeInfo)item, component);
                else if (item is SwitchInfo)
                    SetSwitchControlSettings((SwitchInfo)item, component);
                else if (item is WindowSelectorInfo)
                    SetWindowSelectorControlSettings((WindowSelectorInfo)item, component);
                else if (item is TableInfo)
                    SetTableControlSettings((TableInfo)item, component);
                else if (item is MediaPlayerInfo)
                    SetMediaPlayerControlSettings((MediaPlayerInfo)item, component);
                else if (item is RecipeDisplayInfo)
                    SetRecipeDisplayControlSettings((RecipeDisplayInfo)item, component);
            }
            //親画面にプロパティ値を送る
            this.TryClose(true);
        }

        /// <summary>
        /// Determines whether viewmodel can be closed
        /// </summary>
        /// <param name="callback"></param>
        public override void CanClose(Action<bool> callback)
        {
            // The handler is removed on every close request, before the base class decides the
            // callback result.
            this.Model.PropertyChanged -= this.OnModelPropertyChanged;
            base.CanClose(callback);
        }

        /// <summary>
        /// Closes through InvokeViewClosed without writing anything to the selected graphics,
        /// unlike Ok.
        /// </summary>
        public void Cancel()
        {
            InvokeViewClosed(this);
        }

        /// <summary>
        /// Reruns the property rules for the before bit address after its notice flag changes, then
        /// refreshes the model's property info; the three methods below do the same for their own
        /// address.
        /// </summary>
        public void IsNoticeBitAddressBeforeChanged()
        {
            CheckPropertyRules(this.Model, ControlSettingsPropertyInfo.BeforeBitAddressProperty);
            RefreshPropertyInfo(this.Model);
        }

        public void IsNoticeWordAddressBeforeChanged()
        {
            CheckPropertyRules(this.Model, ControlSettingsPropertyInfo.BeforeWordAddressProperty);
            RefreshPropertyInfo(this.Model);
        }

        public void IsNoticeBitAddressAfterChanged()
        {
            CheckPropertyRules(this.Model, ControlSettingsPropertyInfo.AfterBitAddressProperty);
            RefreshPropertyInfo(this.Model);
        }

        public void IsNoticeWordAddressAfterChanged()
        {
            CheckPropertyRules(this.Model, ControlSettingsPropertyInfo.AfterWordAddressProperty);
            RefreshPropertyInfo(this.Model);
        }
    }
}
