/*
 * Conductor view model for control settings. It builds the keyboard key list from the current
 * project, creates one child view model for each ControlSettingsInfo sub-model, and routes locate
 * requests to those children. The constructor fills Keys. OnInitialize needs Model already set,
 * because it hands each child its slice of the model and then runs Model.CheckRules. Locate looks
 * at the first location frame. A KeyboardId frame is handled by this view itself, and any other
 * frame is dequeued and passed to the matching child.
 */
using System;
using System.Linq;
using System.Windows;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Locating;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Services.Fs;
using FenviDor.HMIWizard.Configurations;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Locating;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    public class ControlSettingsViewModel : ConductorWithModel<object, ControlSettingsInfo>.Collection.AllActive, ILocator
    {
        private readonly IDependencyResolver _resolver;


        /// <summary>
        /// Maps each key id of the selected keyboard configuration to its display text. It stays
        /// empty when no configuration matches the project's KeyboardID.
        /// </summary>
        private ObservableDictionary<int, string> _keys;
        private EnableControlSettingsViewModel _enableControlSettingsView;
        private SafetySettingsViewModel _safetySettingsView;
        private FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel _writtenBeforeView;
        private FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel _writtenAfterView;
        private FenviDor.Hmi.Components.Common.Sound.SoundSettingsViewModel _soundSettingsView;
		/// <summary>
		/// Defaults to true. Its value is copied into SafetySettingsView once in OnInitialize, so a
		/// later change here does not reach the child.
		/// </summary>
		private bool _canMinPressTime = true;
		private bool _isVisible;
		private int _selectedTabIndex;
		private bool _canSoundSettings;

        /// <summary>
        /// Recomputed from Model by ModelHelper on every read.
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        /// <summary>
        /// Like the other properties below, the setter returns early when the value equals the
        /// current one. It raises a change notification only on an actual change.
        /// </summary>
        public ObservableDictionary<int, string> Keys
        {
            get => _keys;
            set
            {
                if (value == _keys)
                {
                    return;
                }

                _keys = value;
                NotifyOfPropertyChange(() => Keys);
            }
        }

        public EnableControlSettingsViewModel EnableControlSettingsView
        {
            get => _enableControlSettingsView;
            set
            {
                if (value == _enableControlSettingsView)
                {
                    return;
                }

                _enableControlSettingsView = value;
                NotifyOfPropertyChange(() => EnableControlSettingsView);
            }
        }

        public SafetySettingsViewModel SafetySettingsView
        {
            get => _safetySettingsView;
            set
            {
                if (value == _safetySettingsView)
                {
                    return;
                }

                _safetySettingsView = value;
                NotifyOfPropertyChange(() => SafetySettingsView);
            }
        }

        public FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel WrittenBeforeView
        {
            get => _writtenBeforeView;
            set
            {
                if (value == _writtenBeforeView)
                {
                    return;
                }

                _writtenBeforeView = value;
                NotifyOfPropertyChange(() => WrittenBeforeView);
            }
        }

        public FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel WrittenAfterView
        {
            get => _writtenAfterView;
            set
            {
                if (value == _writtenAfterView)
                {
                    return;
                }

                _writtenAfterView = value;
                NotifyOfPropertyChange(() => WrittenAfterView);
            }
        }

        public FenviDor.Hmi.Components.Common.Sound.SoundSettingsViewModel SoundSettingsView
        {
            get => _soundSettingsView;
            set
            {
                if (value == _soundSettingsView)
                {
                    return;
                }

                _soundSettingsView = value;
                NotifyOfPropertyChange(() => SoundSettingsView);
            }
        }

        public bool CanMinPressTime
        {
            get => _canMinPressTime;
            set
            {
                if (value == _canMinPressTime)
                {
                    return;
                }

                _canMinPressTime = value;
                NotifyOfPropertyChange(() => CanMinPressTime);
            }
        }

        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                if (value == _isVisible)
                {
                    return;
                }

                _isVisible = value;
                NotifyOfPropertyChange(() => IsVisible);
            }
        }

        public int SelectedTabIndex
        {
            get => _selectedTabIndex;
            set
            {
                if (value == _selectedTabIndex)
                {
                    return;
                }

                _selectedTabIndex = value;
                NotifyOfPropertyChange(() => SelectedTabIndex);
            }
        }

        public bool CanSoundSettings
        {
            get => _canSoundSettings;
            set
            {
                if (value == _canSoundSettings)
                {
                    return;
                }

                _canSoundSettings = value;
                NotifyOfPropertyChange(() => CanSoundSettings);
            }
        }

        /// <summary>
        /// The KeyboardInfo read happens before the try. Only failures while building Keys are
        /// turned into FsDataErrorException.
        /// </summary>
        public ControlSettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

            var keyboardInfo = FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;
            try
            {
                Keys = new ObservableDictionary<int, string>();
                // Picks the configuration whose ID equals the active KeyboardID. FirstOrDefault
                // means the first of several matching ids wins, and no match leaves Keys empty.
                var keyboardConfig = keyboardInfo.KeyboardConfigs.FirstOrDefault(t => t.ID == keyboardInfo.KeyboardID);
                if (keyboardConfig != null)
                {
                    foreach (KeyInfo info in keyboardConfig.GetKeyConfigSettings())
                    {
                        Keys.Add(info.Id, info.Text);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from building Keys is replaced by an FsDataErrorException carrying
                // the DriveNotFoundException resource text. The original exception is not
                // attached.
                throw new Torvoto.FsDataException.FsDataErrorException(StringParser.Parse("${res:DriveNotFoundException}"));
            }

            DisplayName = StringParser.Parse("${res:FenviDor.Components.Part.ControlSettingsPropertyView.ControlSetting}");
        }

        /// <summary>
        /// Each child gets the matching child object of Model itself, so edits made through a child
        /// view land in this model. Items receives the children in this order: enable, safety,
        /// written-before, written-after, sound.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            this.EnableControlSettingsView = _resolver.Resolve<EnableControlSettingsViewModel>();
            this.EnableControlSettingsView.Model = Model.EnableControlSettings;
            Items.Add(this.EnableControlSettingsView);

            this.SafetySettingsView = _resolver.Resolve<SafetySettingsViewModel>();
            this.SafetySettingsView.Model = Model.SafetySettings;
            // One-time copy of the flag; see _canMinPressTime.
            this.SafetySettingsView.CanMinPressTime = this.CanMinPressTime;
            Items.Add(this.SafetySettingsView);

            WrittenBeforeView = _resolver.Resolve<FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel>();
            WrittenBeforeView.Model = Model.WrittenBeforeAction;
            Items.Add(WrittenBeforeView);

            WrittenAfterView = _resolver.Resolve<FenviDor.Hmi.Components.Common.NotificationSettings.NotificationSettingsViewModel>();
            WrittenAfterView.Model = Model.WrittenAfterAction;
            Items.Add(WrittenAfterView);

            SoundSettingsView = _resolver.Resolve<FenviDor.Hmi.Components.Common.Sound.SoundSettingsViewModel>();
            SoundSettingsView.Model = Model.SoundSettings;
            // Buzzer and loop options are switched off in the sound child for this part.
            SoundSettingsView.CanBuzzer = false;
            SoundSettingsView.CanLoop = false;
            Items.Add(SoundSettingsView);

            // Load skipped the rules, so an unknown KeyId with the keyboard in use is flagged
            // here, as soon as the view initializes.
            Model.CheckRules();
        }

        /// <summary>
        /// Throws NotExpectedLocationFrameException when the context holds no frame. Example:
        /// frames [WrittenAfterAction, X] → WrittenAfterAction is dequeued, SelectedTabIndex
        /// becomes 1, and WrittenAfterView.Locate receives [X].
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("control setting with condition should have frames.");
            }

            // Peek leaves the KeyboardId frame in the queue. The view's own Locate can then match
            // it to the KeyboardId element.
            if (locatingContext.Peek<IdentityLocationFrame>() == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.KeyboardId)
            {
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }
            else
            {
                // Dequeued before forwarding, so each child sees only the frames that follow its
                // own.
                var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

                if (locationFrame == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.AudioSelecter)
                {
                    return SoundSettingsView.Locate(locatingContext, token, errorCallback);
                }
                else if (locationFrame == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.WrittenBeforeAction)
                {
                    return WrittenBeforeView.Locate(locatingContext, token, errorCallback);
                }
                else if(locationFrame == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.WrittenAfterAction)
                {
                    // Only this branch changes SelectedTabIndex. It sets it to 1 before
                    // forwarding, and the other branches leave the current tab as it is.
                    SelectedTabIndex = 1;
                    return WrittenAfterView.Locate(locatingContext, token, errorCallback);
                }
                else if(locationFrame == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.EnableControlSettings)
                {
                    return EnableControlSettingsView.Locate(locatingContext, token, errorCallback);
                }
                else if(locationFrame == Models.Components.Parts.ControlSettingsNew.ControlSettingsDataLocationTable.SafetySettings)
                {
                    return SafetySettingsView.Locate(locatingContext, token, errorCallback);
                }
                else
                {
                    // Any frame that none of the checks above match ends the locate with this
                    // exception, carrying the dequeued frame.
                    throw new NotRecognizedLocationFrameException(locationFrame);
                }
            }
        }
    }
}
