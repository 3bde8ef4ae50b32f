/*
 * Presents a SoundSettingsInfo model and conducts an AudioSelectorViewModel as its child screen.
 * On initialization the selector is seeded from the model, activated and then watched. A newly
 * selected audio is written to Model.Audio, while a change to the model's loop flag is pushed to
 * the selector. The model's rules are checked once at start, so an invalid saved audio shows its
 * error immediately. Locating requests are passed on to the selector.
 */
#region using

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Sound;
using FenviDor.Locating;
using FenviDor.View;

#endregion

namespace FenviDor.Hmi.Components.Common.Sound
{
    /// <summary>
    /// 声音设置ViewModel
    /// </summary>
    public class SoundSettingsViewModel : ConductorWithModel<object, SoundSettingsInfo>, ILocator
    {
        #region Fields

        private readonly IDependencyResolver _resolver;
        private bool _canBuzzer = true;
        private bool _canLoop = true;
        private AudioSelectorViewModel _audioSelectorView;

        #endregion

        #region Public Properties

        public bool CanBuzzer
        {
            get { return _canBuzzer; }
            set
            {
                if (value == _canBuzzer)
                {
                    return;
                }
                _canBuzzer = value;
                NotifyOfPropertyChange(() => CanBuzzer);
            }
        }

        public bool CanLoop
        {
            get { return _canLoop; }
            set
            {
                if (value == _canLoop)
                {
                    return;
                }
                _canLoop = value;
                NotifyOfPropertyChange(() => CanLoop);
            }
        }

        public AudioSelectorViewModel AudioSelectorView
        {
            get { return _audioSelectorView; }
            set
            {
                if (Equals(value, _audioSelectorView))
                {
                    return;
                }
                _audioSelectorView = value;
                NotifyOfPropertyChange(() => AudioSelectorView);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SoundSettingsViewModel"/> class.
        /// </summary>
        /// <param name="resolver"></param>
        public SoundSettingsViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Method

        protected override void OnInitialize()
        {
            base.OnInitialize();
            AudioSelectorView = _resolver.Resolve<AudioSelectorViewModel>();
            // The selector is seeded before the PropertyChanged subscription below, so these
            // assignments are not copied back into the model.
            AudioSelectorView.SelectedAudio = Model?.Audio ?? Guid.Empty;
            AudioSelectorView.IsLoopPlay = Model?.IsLoopPlay ?? false;
            ActivateItem(AudioSelectorView);
            AudioSelectorView.PropertyChanged += AudioSelectorView_PropertyChanged;

            // Needed because Load bypassed the rules; without it, errors for the loaded audio
            // would only appear after a later change.
            Model.CheckRules();
        }

        private void AudioSelectorView_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name means all properties changed, so the audio is copied in that
            // case too.
            if (e.PropertyName == nameof(AudioSelectorView.SelectedAudio) || e.PropertyName == string.Empty)
            {
                Model.Audio = AudioSelectorView.SelectedAudio;
            }
        }

        /// <summary>
        /// The loop flag flows only from the model to the selector. Audio flows the other way,
        /// through AudioSelectorView_PropertyChanged.
        /// </summary>
        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == SoundSettingsInfo.IsLoopPlayProperty.Name)
            {
                AudioSelectorView.IsLoopPlay = Model?.IsLoopPlay ?? false;
            }
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                // Paired with the subscription in OnInitialize; only a real close drops it.
                AudioSelectorView.PropertyChanged -= AudioSelectorView_PropertyChanged;
            }
        }

        /// <summary>
        /// Needs a frame. Which frame is handled is left to the selector, which throws for frames
        /// it does not recognize.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Notiification setting should have frames.");
            }

            return AudioSelectorView.Locate(locatingContext, token, errorCallback);
        }

        #endregion
    }
}
