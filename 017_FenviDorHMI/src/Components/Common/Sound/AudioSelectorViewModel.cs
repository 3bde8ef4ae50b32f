/*
 * Lets the user pick an audio file from the HMI audio library and preview it. The selection is
 * held as a Guid, and each change to it refreshes, through AppService lookups, whether preview is
 * possible and which file name is shown. An HmiAudioPlayer is created on initialization and
 * replays when media ends if looping is on. When the screen closes, the player is unsubscribed and
 * disposed, so the play and library buttons depend on OnInitialize having run. Locate lets the
 * locating system bring this selector into view when its audio id frame is requested.
 */
#region usings

using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common;
using FenviDor.Locating;
using Torvoto;

#endregion

namespace FenviDor.Hmi.Components.Common.Sound
{
    /// <summary>
    /// 蜂鸣器设置模块
    /// 音频选择器
    /// </summary>
    public class AudioSelectorViewModel : Screen, ILocator
    {
        #region Fields

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Guid.Empty means no audio is chosen.
        /// </summary>
        private Guid _selectedAudio;
        private HmiAudioPlayer _hmiAudioPlayer;
        private bool _isPlayButtonChecked;
        private bool _isLoopPlay;
        private string _audioName;
        private bool _canPlayBtn;

        #endregion

        #region Public Properties

        /// <summary>
        /// 选中的音频Id。
        /// </summary>
        public Guid SelectedAudio
        {
            get { return _selectedAudio; }
            set
            {
                if (value == _selectedAudio)
                {
                    return;
                }

                _selectedAudio = value;
                NotifyOfPropertyChange(() => SelectedAudio);

                OnSelectedAudioChanged();
            }
        }

        /// <summary>
        /// Runs on each real change of SelectedAudio. The shown name is the file name of the path
        /// returned for the id: a path ending in \sounds\beep.wav gives beep.wav, and a null or
        /// empty path gives an empty name.
        /// </summary>
        private void OnSelectedAudioChanged()
        {
            CanPlayBtn = !SelectedAudio.IsEmpty();
            var path = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", SelectedAudio);
            AudioName = string.IsNullOrEmpty(path) ? string.Empty : (new System.IO.FileInfo(path)).Name;
        }

        /// <summary>
        /// 声音播放器
        /// </summary>
        public HmiAudioPlayer HmiAudioPlayer
        {
            get { return _hmiAudioPlayer; }
            set
            {
                if (Equals(value, _hmiAudioPlayer))
                {
                    return;
                }

                _hmiAudioPlayer = value;
                NotifyOfPropertyChange(() => HmiAudioPlayer);
            }
        }

        /// <summary>
        /// 是否播放试听
        /// </summary>
        public bool IsPlayButtonChecked
        {
            get { return _isPlayButtonChecked; }
            set
            {
                if (value == _isPlayButtonChecked)
                {
                    return;
                }

                _isPlayButtonChecked = value;
                NotifyOfPropertyChange(() => IsPlayButtonChecked);
            }
        }

        /// <summary>
        /// 是否循环播放
        /// </summary>
        public bool IsLoopPlay
        {
            get { return _isLoopPlay; }
            set
            {
                if (value == _isLoopPlay)
                {
                    return;
                }

                _isLoopPlay = value;
                NotifyOfPropertyChange(() => IsLoopPlay);
            }
        }

        /// <summary>
        /// 选择的音频的名字
        /// </summary>
        public string AudioName
        {
            get { return _audioName; }
            set
            {
                if (value == _audioName)
                {
                    return;
                }

                _audioName = value;
                NotifyOfPropertyChange(() => AudioName);
            }
        }

        /// <summary>
        /// 判断播放按钮是否可用
        /// </summary>
        public bool CanPlayBtn
        {
            get { return _canPlayBtn; }
            set
            {
                if (value == _canPlayBtn)
                {
                    return;
                }

                _canPlayBtn = value;
                NotifyOfPropertyChange(() => CanPlayBtn);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AudioSelectorViewModel"/> class. 
        /// 构造函数
        /// </summary>
        /// <param name="resolver"></param>
        public AudioSelectorViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Method

        protected override void OnInitialize()
        {
            base.OnInitialize();

            _hmiAudioPlayer = new HmiAudioPlayer();
            // Paired with the unsubscribe in OnDeactivate on close.
            _hmiAudioPlayer.MediaEnded += HMIAudioPlayerMediaEnded;
        }

        /// <summary>
        /// With IsLoopPlay on, the player is started again each time playback ends; otherwise it is
        /// stopped.
        /// </summary>
        private void HMIAudioPlayerMediaEnded(object sender, EventArgs e)
        {
            if (IsLoopPlay)
            {
                _hmiAudioPlayer.Play();
                return;
            }

            _hmiAudioPlayer.Stop();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Only a real close releases the player. A deactivation that keeps the screen alive
            // leaves it usable.
            if (close)
            {
                _hmiAudioPlayer.MediaEnded -= HMIAudioPlayerMediaEnded;
                _hmiAudioPlayer.Dispose();
            }
        }

        /// <summary>
        /// Stops any preview and clears the player's file before opening the library picker, so
        /// nothing plays while choosing. If a file is picked, it becomes both the selection and the
        /// player's file. If the picker returns null, the current id is looked up again. If its
        /// file is gone, the selection resets to Guid.Empty, which also disables play and clears
        /// the name; otherwise the previous file name is put back.
        /// </summary>
        public void AudioLibBtn()
        {
            if (_hmiAudioPlayer == null)
            {
                return;
            }

            var oldPlayFile = _hmiAudioPlayer.FileName;
            _hmiAudioPlayer.FileName = null;
            _hmiAudioPlayer.Stop();
            IsPlayButtonChecked = false;

            var hmiAudioFileInfo = AppService.Invoke<FenviDor.HMI.AudioFileInfo>("HMI.SelectHMIAudioFile");
            if (hmiAudioFileInfo != null)
            {
                SelectedAudio = hmiAudioFileInfo.FileId;
                _hmiAudioPlayer.FileName = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", SelectedAudio);
            }
            else
            {
                hmiAudioFileInfo = AppService.Invoke<FenviDor.HMI.AudioFileInfo>("HMI.GetHMIAudioFileById", SelectedAudio);
                if (hmiAudioFileInfo == null)
                {
                    SelectedAudio = Guid.Empty;
                }
                else
                {
                    _hmiAudioPlayer.FileName = oldPlayFile;
                }
            }
        }

        /// <summary>
        /// Plays only when IsPlayButtonChecked is on and an audio is selected; any other state,
        /// including unchecking, stops playback. The path is looked up on each play, so the current
        /// selection is always the one heard.
        /// </summary>
        public void PlayBtn()
        {
            if (IsPlayButtonChecked && CanPlayBtn)
            {
                _hmiAudioPlayer.FileName = AppService.Invoke<string>("HMI.GetHMIAudioFilePathById", SelectedAudio);
                _hmiAudioPlayer.Play();
            }
            else
            {
                _hmiAudioPlayer.Stop();
            }
        }

        /// <summary>
        /// Expects at least one frame. Only the audio id frame is handled, by locating the attached
        /// view; any other top frame throws NotRecognizedLocationFrameException.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
            if (!locatingContext.HasFrame)
            {
                throw new NotExpectedLocationFrameException("Macro selector should have frames.");
            }

            var locationFrame = locatingContext.Peek<IdentityLocationFrame>();
            if (locationFrame == FenviDor.Hmi.Models.Components.Common.LocationTableForScreen.AudioSelectorLocationTable.AudioId)
            {
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        #endregion
    }

}
