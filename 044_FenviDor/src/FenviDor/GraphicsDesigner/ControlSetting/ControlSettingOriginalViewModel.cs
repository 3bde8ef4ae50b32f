/*
 * Opens a dialog for editing the control settings of selected graphics and applies them back to
 * NumericCharInfo parts. The constructor fills Keys from the current project's active keyboard
 * configuration, then passes each selected graphic to Set. For a NumericCharInfo part, Set loads a
 * ControlSettingsInfo from the part's ControlSettingsData and binds the sub-panel view models to
 * pieces of that model. Ok builds a DTO, gives each NumericCharInfo in ComponentInfos a child
 * property built from it, saves it, and closes. Locate reads identity frames to route a locating
 * request to this view or to one sub-panel.
 */
using Caliburn.Micro;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.Sound;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Asynchronous;
using System.Threading;
using System.Threading.Tasks;

namespace FenviDor.GraphicsDesigner.ControlSetting
{
    public class ControlSettingOriginalViewModel : DialogScreenBase<ControlSettingsInfo>
    {
        #region Property

        public List<IGraphic> ComponentInfos { get; set; }

        public Dictionary<string, string> IGraphic { get; set; }

        protected override object CreateView()
        {
            // The title is set when the view is created, from a resource key resolved by
            // StringParser, so it follows the current localization.
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Part.ControlSettingsPropertyView.ControlSetting}");
            return new ControlSettingOriginalView();
        }

        /// <summary>
        /// Maps each key Id of the active keyboard configuration to its Text. Only the constructor
        /// fills it, and it stays empty when no configuration matches.
        /// </summary>
        public Dictionary<int, string> Keys { get; private set; }
        #endregion

        public ControlSettingOriginalViewModel(IEnumerable<IGraphic> selectedGfx)
        {
            // This must be set before ComponentSet runs, because Set copies the value into
            // SafetySettingsView. Changing it later does not reach a panel that already exists.
            this.CanMinPressTime = true;

            // This lookup sits outside the try, so an exception here is not turned into
            // FsDataErrorException.
            var keyboardInfo = FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;
            try
            {
                Keys = new Dictionary<int, string>();
                // The configuration is chosen by matching its ID to KeyboardID. If several share
                // that ID, the first one wins.
                var keyboardConfig = keyboardInfo.KeyboardConfigs.FirstOrDefault(t => t.ID == keyboardInfo.KeyboardID);

                if (keyboardConfig == null)
                {
                    // With no matching configuration, Keys stays empty and the constructor returns
                    // early, so ComponentSet never runs: ComponentInfos stays empty and every
                    // sub-panel view model stays null.
                    this.ComponentInfos = new List<IGraphic>();
                    return;
                }

                foreach (var keyInfo in keyboardConfig.GetKeyConfigSettings())
                {
                    // Dictionary.Add throws on a duplicate key Id. The catch below turns that into
                    // FsDataErrorException.
                    Keys.Add(keyInfo.Id, keyInfo.Text);
                }
            }
            catch (Exception)
            {
                // Any exception from the try block, including a duplicate key Id, is replaced by
                // FsDataErrorException with a localized message. The original exception is not
                // passed on.
                throw new Torvoto.FsDataException.FsDataErrorException(StringParser.Parse("${res:DriveNotFoundException}"));
            }

            // This is reached only when a keyboard configuration was found and every key was
            // added.
            this.ComponentSet(selectedGfx);
        }

        public void Ok()
        {
            ControlSettingsPropertyInfoDto t = this.CreateFakeTest();
            // Serializing and then deserializing gives a separate DTO instance that holds only the
            // members Json.NET writes and reads.
            var json = JsonConvert.SerializeObject(t);
            t = JsonConvert.DeserializeObject<ControlSettingsPropertyInfoDto>(json);

            foreach (var g in this.ComponentInfos)
            {
                // Entries that are not NumericCharInfo are skipped and left unchanged.
                if (g is NumericCharInfo)
                {
                    NumericCharInfo info = g as NumericCharInfo;

                    // Every matching entry is built from the same DTO instance t and saved with
                    // it.
                    info.ControlSettingProperty = ControlSettingsPropertyInfo.FetchAsChild(t);

                    info.ControlSettingProperty.Save(t);
                }
            }

            // OK() runs once, after every entry in ComponentInfos has been handled.
            this.OK();
        }

        /// <summary>
        /// Closing here does not touch ComponentInfos or Model, so nothing is applied to the parts.
        /// </summary>
        public void Cancel()
        {
            this.OnViewClosed();
        }

        public void IsNoticeBitAddressBeforeChanged()
        {

        }

        public void IsNoticeWordAddressBeforeChanged()
        {

        }

        public void IsNoticeBitAddressAfterChanged()
        {

        }

        public void IsNoticeWordAddressAfterChanged()
        {

        }

        #region 메소드
        private ControlSettingsPropertyInfoDto CreateFakeTest()
        {
            return new ControlSettingsPropertyInfoDto();
        }

        /// <summary>
        /// ComponentInfos is replaced with a new list. The bool returned by Set is discarded for
        /// each graphic.
        /// </summary>
        private void ComponentSet(IEnumerable<IGraphic> selectedGfx)
        {
            this.ComponentInfos = new List<IGraphic>();

            foreach (var g in selectedGfx)
            {
                this.Set(g, ComponentInfos);
            }
        }

        /// <summary>
        /// Returns true when gfx is a NumericCharInfo and its settings were loaded and bound, and
        /// false for any other graphic.
        /// </summary>
        private bool Set(IGraphic gfx, List<IGraphic> list)
        {
            bool result = true;

            var project = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            // This check runs for every graphic before the type test, so a null project throws
            // even for non-numeric graphics. An empty selection never reaches it.
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            var numCharPart = gfx as NumericCharInfo;
            if (numCharPart != null)
            {
                // Each NumericCharInfo replaces Model and every panel, so the last one in the
                // selection decides what the dialog shows. Example: with a selection of numeric A,
                // other B and numeric C, Set returns true, false, true and the panels show C's
                // settings.
                this.Model =
                        Torvoto.Infrastructure.IoC.Resolve<ControlSettingsInfo>()
                                .Load(numCharPart.ControlSettingsData, project.Services.DeviceService, project.Services.AddressLabelService);

                // Rules are checked on the freshly loaded model before any panel is bound to it.
                this.Model.CheckRules();

                var conditionInfos = this.Model.EnableControlSettings.ConditionControl;

                // Each panel is a new instance resolved from the IoC container, so its setter here
                // always raises a change notification.
                this.EnableControlSettingsView = Torvoto.Infrastructure.IoC.Resolve<EnableControlSettingsViewModel>();
                this.EnableControlSettingsView.Model = this.Model.EnableControlSettings;


                this.ConditionControlView = Torvoto.Infrastructure.IoC.Resolve<ConditionControlViewModel>();
                // This panel is bound to the same ConditionControl object that the
                // EnableControlSettings model owns.
                this.ConditionControlView.Model = this.Model.EnableControlSettings.ConditionControl;

                this.SafetySettingsView = Torvoto.Infrastructure.IoC.Resolve<SafetySettingsViewModel>();
                this.SafetySettingsView.Model = this.Model.SafetySettings;
                // This copies the flag's value at this moment. The two properties are not linked
                // afterwards.
                this.SafetySettingsView.CanMinPressTime = this.CanMinPressTime;

                this.WrittenBeforeView = Torvoto.Infrastructure.IoC.Resolve<NotificationSettingsViewModel>();
                this.WrittenBeforeView.Model = this.Model.WrittenBeforeAction;

                this.WrittenAfterView = Torvoto.Infrastructure.IoC.Resolve<NotificationSettingsViewModel>();
                this.WrittenAfterView.Model = this.Model.WrittenAfterAction;

                this.SoundSettingsView = Torvoto.Infrastructure.IoC.Resolve<SoundSettingsViewModel>();
                this.SoundSettingsView.Model = this.Model.SoundSettings;
                // The buzzer and loop sound options are turned off for panels created by this
                // dialog.
                this.SoundSettingsView.CanBuzzer = false;
                this.SoundSettingsView.CanLoop = false;
            }
            else
            {
                result = false;
            }

            return result;
        }
        #endregion

        private EnableControlSettingsViewModel enableControlSettingsView;

        /// <summary>
        /// Like the other panel and flag properties below, the setter notifies only when the new
        /// value differs from the stored one. For panels that means a different reference, so
        /// reassigning the same instance raises nothing.
        /// </summary>
        public EnableControlSettingsViewModel EnableControlSettingsView
        {
            get { return this.enableControlSettingsView; }
            set
            {
                if (value != this.enableControlSettingsView)
                {
                    this.enableControlSettingsView = value;
                    this.NotifyOfPropertyChange(() => this.EnableControlSettingsView);
                }
            }
        }

        private SafetySettingsViewModel safetySettingsView;

        public SafetySettingsViewModel SafetySettingsView
        {
            get { return this.safetySettingsView; }
            set
            {
                if (value != this.safetySettingsView)
                {
                    this.safetySettingsView = value;
                    this.NotifyOfPropertyChange(() => this.SafetySettingsView);
                }
            }
        }

        private NotificationSettingsViewModel writtenBeforeView;

        public NotificationSettingsViewModel WrittenBeforeView
        {
            get { return this.writtenBeforeView; }
            set
            {
                if (value != this.writtenBeforeView)
                {
                    this.writtenBeforeView = value;
                    this.NotifyOfPropertyChange(() => this.WrittenBeforeView);
                }
            }
        }

        private NotificationSettingsViewModel writtenAfterView;

        public NotificationSettingsViewModel WrittenAfterView
        {
            get { return this.writtenAfterView; }
            set
            {
                if (value != this.writtenAfterView)
                {
                    this.writtenAfterView = value;
                    this.NotifyOfPropertyChange(() => this.WrittenAfterView);
                }
            }
        }

        private SoundSettingsViewModel soundSettingsView;

        public SoundSettingsViewModel SoundSettingsView
        {
            get { return this.soundSettingsView; }
            set
            {
                if (value != this.soundSettingsView)
                {
                    this.soundSettingsView = value;
                    this.NotifyOfPropertyChange(() => this.SoundSettingsView);
                }
            }
        }

        private bool canMinPressTime;
        /// <summary>
        /// Control Setting Tab에서 MinPressTime 비활성화 여부. 컨트롤 세팅으로 바로 가면 true, property에서 호출하면 false
        /// </summary>
        public bool CanMinPressTime
        {
            get { return this.canMinPressTime; }
            set
            {
                if (value != this.canMinPressTime)
                {
                    this.canMinPressTime = value;
                    this.NotifyOfPropertyChange(() => this.CanMinPressTime);
                }
            }
        }

        private bool isVisible;

        public bool IsVisible
        {
            get { return this.isVisible; }
            set
            {
                if (value != this.isVisible)
                {
                    this.isVisible = value;
                    this.NotifyOfPropertyChange(() => this.IsVisible);
                }
            }
        }

        private int selectedTabIndex;

        /// <summary>
        /// Locate sets this to 1 before it routes to the written-after notification panel.
        /// </summary>
        public int SelectedTabIndex
        {
            get { return this.selectedTabIndex; }
            set
            {
                if (value != this.selectedTabIndex)
                {
                    this.selectedTabIndex = value;
                    this.NotifyOfPropertyChange(() => this.SelectedTabIndex);
                }
            }
        }

        private bool canSoundSettings;

        public bool CanSoundSettings
        {
            get { return this.canSoundSettings; }
            set
            {
                if (value != this.canSoundSettings)
                {
                    this.canSoundSettings = value;
                    this.NotifyOfPropertyChange(() => this.CanSoundSettings);
                }
            }
        }

        private ConditionControlViewModel conditionControlView;

        /// <summary>
        /// Not used any more; ConditionControl is moved into the EnableControlSettingsViewModel
        /// </summary>
        public ConditionControlViewModel ConditionControlView
        {
            get { return this.conditionControlView; }
            set
            {
                if (value != this.conditionControlView)
                {
                    this.conditionControlView = value;
                    this.NotifyOfPropertyChange(() => this.ConditionControlView);
                }
            }
        }

        /// <summary>
        /// Needs at least one frame. The top frame is first peeked without removing it. If it is
        /// the keyboard identity, the request is handled on this view. Otherwise the frame is
        /// dequeued, and the remaining frames go to the matching sub-panel.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("control setting with condition should have frames.");
            }

            // root frame -keyboard
            if (locatingContext.Peek<IdentityLocationFrame>() == ControlSettingsDataLocationTable.KeyboardId)
            {
                // The keyboard frame stays in the queue because Peek does not remove it, so
                // LocateOnViewAttached receives the context with that frame still on top.
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }

            // Dequeue removes this frame, so the sub-panel sees only the frames that follow it.
            var idLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (idLocationFrame == ControlSettingsDataLocationTable.AudioSelecter)
            {
                return this.SoundSettingsView.Locate(locatingContext, token, errorCallback);
            }

            if (idLocationFrame == ControlSettingsDataLocationTable.WrittenBeforeAction)
            {
                return this.WrittenBeforeView.Locate(locatingContext, token, errorCallback);
            }

            if (idLocationFrame == ControlSettingsDataLocationTable.WrittenAfterAction)
            {
                // Only this branch switches tabs, so that the after-action panel can be shown
                // before it is located. The other branches leave SelectedTabIndex as it is.
                this.SelectedTabIndex = 1;
                return this.WrittenAfterView.Locate(locatingContext, token, errorCallback);
            }

            if (idLocationFrame == ControlSettingsDataLocationTable.EnableControlSettings)
            {
                return this.EnableControlSettingsView.Locate(locatingContext, token, errorCallback);
            }

            if (idLocationFrame == ControlSettingsDataLocationTable.SafetySettings)
            {
                return this.SafetySettingsView.Locate(locatingContext, token, errorCallback);
            }

            // Any identity frame not listed above ends the lookup with this exception, and the
            // frame has already been dequeued.
            throw new NotRecognizedLocationFrameException(idLocationFrame);
        }
    }
}
