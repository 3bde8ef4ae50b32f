/*
 * Manages the current project's audio library in a dialog: it lists the library's file collection,
 * adds, imports, exports and deletes mp3/wav files, and previews the selected file through a media
 * player that is created on first use. On activation it drops entries whose files are missing from
 * the library folder and lists any mp3 or wav in that folder not yet present, then saves the
 * library. Collection changes move the selection to a neighbouring item, and grid selection
 * changes re-evaluate the command states and stop playback. The Play button's caption holds the
 * play/stop state, so every reset writes the play caption back. Closing saves the library, stops
 * playback, unhooks the collection handler and disposes the player and filter.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Torvoto.Presentation.Services;
using FenviDor.HMIConfiguration;
using FenviDor.HMI.Resources.AudioLibResource.Helper;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

using Keyboard = System.Windows.Input.Keyboard;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI
{
    public sealed class AudioConfigViewModel : ScreenBase<AudioFileCollection>
    {
        /// <summary>
        /// Taken from the project open when the view model is built; Model is this library's
        /// FileCollection, so edits to Model are what _audioLib.Save persists.
        /// </summary>
        private readonly AudioLibInfo _audioLib = FsProjectService.CurrentProject.AudioLib;
        private AudioFileFilter _audioFilter;
        /// <summary>
        /// CreateView replaces this instance, and StopMedia, Play, PlayMedia and PlayBtn all act on
        /// whichever view is held here.
        /// </summary>
        private AudioConfigView _view = new AudioConfigView();
        private readonly bool _showSel;

        /// <summary>
        /// Created on first access; when a file finishes playing, StopMedia returns the player and
        /// the controls to the idle state.
        /// </summary>
        public MediaPlayerExtend Player
        {
            get
            {
                if (_player == null)
                {
                    _player = new MediaPlayerExtend();
                    _player.MediaEnded += (sender, e) =>
                    {
                        StopMedia();
                    };
                }

                return _player;
            }
        }
        private AudioFileInfo _selectedItem;
        public AudioFileInfo SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The equality check skips redundant change notifications when the same item is
                // set again.
                if (_selectedItem == value)
                {
                    return;
                }
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// Hidden rather than Collapsed, so the button keeps its layout space when the dialog is
        /// not opened for picking a file.
        /// </summary>
        public Visibility OkBtnVisibility
        {
            get
            {
                if (_showSel == false)
                {
                    return Visibility.Hidden;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public AudioConfigViewModel(bool selectAudioFile)
        {
            Model = _audioLib.FileCollection;
            _audioFilter = new AudioFileFilter(_audioLib);

            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_AudioLib}");
            // Starting with no selection keeps CanOK and CanOutAudio false until a row is picked.
            SelectedItem = null;
            _showSel = selectAudioFile;
        }

        protected override object CreateView()
        {
            _view = new AudioConfigView();
            return _view;
        }

        protected override void OnViewAttached(object view, object context)
        {
            base.OnViewAttached(view, context);

            // The view must be an AudioConfigView whose parent is a Window; that window is made
            // fixed-size, kept off the taskbar and unable to minimize.
            AudioConfigView temView = view as AudioConfigView;

            temView.AddrGrid.SetShowRowIndex(true);
            // Play reads its caption to tell playing from stopped, so the button starts with the play caption.
            temView.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_PlayAudio}");
            System.Windows.Window parentWindow = temView.Parent as System.Windows.Window;
            parentWindow.ResizeMode = ResizeMode.NoResize;
            parentWindow.ShowInTaskbar = false;
            parentWindow.SetCanMinimize(false);
            // Unsubscribed in OnDeactivate when the dialog closes.
            Model.CollectionChanged += OnModelOnCollectionChanged;
        }

        /// <summary>
        /// Add selects the first new item; Remove selects the item now at the removed position.
        /// Removing index 2 of 5 selects the new Model[2], the former next item. Removing index 4
        /// of 5 leaves 4 items, 4 &gt;= 4, so Model[3] is selected. An emptied collection leaves
        /// the selection as it was.
        /// </summary>
        private void OnModelOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                SelectedItem = e.NewItems[0] as AudioFileInfo;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                if (Model.Count > 0)
                {
                    if (e.OldStartingIndex == 0)
                    {
                        SelectedItem = Model[0];
                    }
                    else if (e.OldStartingIndex >= Model.Count)
                    {
                        SelectedItem = Model[Model.Count - 1];
                    }
                    else
                    {
                        SelectedItem = Model[e.OldStartingIndex];
                    }
                }
            }

            // Raised for every action, so delete-all follows the count after adds, removes and
            // clears.
            NotifyOfPropertyChange(() => CanDelAllLabel);
        }


        /// <summary>
        /// Exact string comparison; OnActivate calls it with full paths in the library folder,
        /// which match the names it has just rewritten with TransToLibFilePath.
        /// </summary>
        private bool ExsitFile(string fileName)
        {
            return Model.Any(info => info.FileName == fileName);
        }

        public void AddrGridSelectionChanged()
        {
            CanDelSel = (SelectedItem != null);
            CanPlay = (SelectedItem != null);

            NotifyOfPropertyChange(() => CanOK);
            NotifyOfPropertyChange(() => CanOutAudio);

            // Changing rows stops any preview, so the player never keeps playing a file other than
            // the selected one.
            StopMedia();
        }

        #region AddLabel

        public void AddNewAudioLabel()
        {
            StopMedia();
            Player.CloseFile();

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Multiselect = true;
            // Falls back to the Lib\Sound folder beside the application when the remembered folder
            // no longer exists.
            if (!Directory.Exists(_audioLib.LastPath))
            {
                _audioLib.LastPath = AudioPathHelper.GetProjectAudioFilePath();
            }

            dlg.InitialDirectory = _audioLib.LastPath;
            dlg.Filter = "Media files (*.mp3;*.wav)|*.mp3;*.wav";
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // dlg.FileName is the first selected file, so its folder becomes the starting folder
            // next time.
            _audioLib.LastPath = Path.GetDirectoryName(dlg.FileName);

            _audioFilter.Filter(dlg.FileNames);  
        }

        /// <summary>
        /// Unlike AddNewAudioLabel, always starts in the Lib\Sound folder and leaves LastPath
        /// unchanged.
        /// </summary>
        public void ImportAudioFile()
        {
            StopMedia();
            Player.CloseFile();

            OpenFileDialog dlg = new OpenFileDialog
            {
                Multiselect = true,
                Filter = "Media files (*.mp3;*.wav)|*.mp3;*.wav",
                InitialDirectory = AudioPathHelper.GetProjectAudioFilePath()
            };
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            _audioFilter.Filter(dlg.FileNames);
        }

        public bool CanOutAudio
        {
            get
            {
                return SelectedItem != null;
            }
        }

        /// <summary>
        /// Copies the selected library file to a location the user picks, keeping the source file's
        /// extension. Any extension other than .mp3 or .wav leaves the dialog filter unset.
        /// </summary>
        public void OutAudio()
        {
            StopMedia();
            Player.CloseFile();

            var dlg = new SaveFileDialog();
            string fileExtension = Path.GetExtension(SelectedItem.FileName);
            switch (fileExtension.ToLower())
            {
                case ".mp3":
                {
                    dlg.Filter = "Media files (*.mp3)|*.mp3";
                    break;
                }
                case ".wav":
                {
                    dlg.Filter = "Media files (*.wav)|*.wav";
                    break;
                }
            }

            dlg.CheckPathExists = true;
            dlg.FileName = Path.GetFileNameWithoutExtension(SelectedItem.FileName);
            dlg.Title = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_ExportAudio}");
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            // The typed extension is replaced by the source's: saving "alarm.txt" for a .wav
            // source writes alarm.wav in the chosen folder.
            string fileName = Path.GetDirectoryName(dlg.FileName);
            var relativeFileName = Path.GetFileNameWithoutExtension(dlg.FileName);

            var destFile = Path.Combine(fileName, relativeFileName + fileExtension);
            // An existing destination file is overwritten.
            File.Copy(AudioPathHelper.GetAudioFilePath(SelectedItem.FileName), destFile, true);
        }

        #endregion

        #region DelAudioLabel

        public bool CanDelAllLabel
        {
            get
            {
                return Model != null && Model.Count != 0;
            }
        }

        /// <summary>
        /// Asks for confirmation with Cancel as the default; on OK it deletes every library file
        /// from disk, empties Model and saves, returning true. Cancel returns false and changes
        /// nothing.
        /// </summary>
        public bool DelAllLabel()
        {
            StopMedia();
            Player.CloseFile();

            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_DelAllTipContent}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                List<Guid> deleteFiles = new List<Guid>();
                // Each pass removes Model[index], then index-- brings the loop back to 0, so the
                // first item is always taken. With 3 items the count goes 3, 2, 1, 0. Every
                // removal raises CollectionChanged, which reselects Model[0] while items remain.
                for (int index = 0; index < Model.Count; index++)
                {
                    var item = Model[index];

                    File.Delete(AudioPathHelper.GetAudioFilePath(item.FileName));
                    deleteFiles.Add(item.FileId);

                    Model.Remove(item);
                    index--;
                }
                _audioLib.Save();
                return true;
            }
            return false;
        }

        private bool _canDelSel;
        /// <summary>
        /// Set from AddrGridSelectionChanged; the getter forces false while Model is null.
        /// </summary>
        public bool CanDelSel
        {
            get
            {
                if (Model == null)
                {
                    _canDelSel = false;
                }
                return _canDelSel;
            }
            set
            {
                _canDelSel = value;
                NotifyOfPropertyChange(() => CanDelSel);
            }
        }

        /// <summary>
        /// Returns true only when the user confirms and an item is selected; the file is deleted
        /// from disk before its entry is removed, and the removal moves the selection through
        /// OnModelOnCollectionChanged.
        /// </summary>
        public bool DelSel()
        {
            if (MessageService.Show(StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_DelTipContent}"), StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"), MessageBoxButton.OKCancel, MessageBoxImage.Exclamation, MessageBoxResult.Cancel, false) == MessageBoxResult.OK)
            {
                if (SelectedItem != null)
                {
                    StopMedia();
                    Player.CloseFile();

                    File.Delete(AudioPathHelper.GetAudioFilePath(SelectedItem.FileName));
                    Model.Remove(SelectedItem);

                    _audioLib.Save();

                    return true;
                }
            }
            
            return false;
        }

        #endregion

        #region Play

        private bool _canPlay;
        private MediaPlayerExtend _player;

        /// <summary>
        /// Forced false whenever the library is empty, whatever value was last set.
        /// </summary>
        public bool CanPlay
        {
            get
            {
                if (Model == null || Model.Count == 0)
                {
                    _canPlay = false;
                }
                return _canPlay;
            }
            set
            {
                _canPlay = value;
                NotifyOfPropertyChange(() => CanPlay);
            }
        }

        /// <summary>
        /// Toggles by comparing the button caption with the localized play and stop strings; a
        /// caption matching neither does nothing. Stopping here calls Player.Stop directly, leaving
        /// the file name and progress bar settings that StopMedia would reset.
        /// </summary>
        public void Play()
        {
            if (_view.Play.Content.ToString() == StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_PlayAudio}"))
            {
                PlayMedia();
                _view.playBtn.IsChecked = true;
                _view.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_StopAudio}");
            }
            else if (_view.Play.Content.ToString() == StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_StopAudio}"))
            {
                Player.Stop();
                _view.playBtn.IsChecked = false;
                _view.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_PlayAudio}");
            }
        }
        #endregion

        #region OK
        public bool CanOK
        {
            get
            {
                return SelectedItem != null;
            }
        }

        public void OK()
        {
            // Closes the dialog with a true result.
            TryClose(true);
        }

        #endregion

        /// <summary>
        /// Does nothing before the player exists, which avoids creating one just to stop it.
        /// Otherwise clears the file, disables the stop button and progress bar, and restores the
        /// play caption that Play tests against.
        /// </summary>
        public void StopMedia()
        {
            if (_player == null)
            {
                return;
            }

            Player.Stop();
            Player.FileName = string.Empty;
            _view.stopBtn.IsEnabled = false;
            _view.uniqueProgressBar.CanChangeProgress = false;
            _view.uniqueProgressBar.Value = 0.0;
            _view.playBtn.IsChecked = false;
            _view.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_PlayAudio}");
        }

        /// <summary>
        /// Reads SelectedItem.FileName, so a row must be selected; callers are enabled by CanPlay
        /// and CanDelSel being set from the selection.
        /// </summary>
        public void PlayMedia()
        {
            Player.FileName = SelectedItem.FileName;
            Player.Play();

            _view.stopBtn.IsEnabled = true;
            _view.uniqueProgressBar.CanChangeProgress = true;
        }

        public void PlayBtn()
        {
            // Reads the toggle's state after the click; unchecked or indeterminate pauses instead
            // of stopping.
            if (_view.playBtn.IsChecked != null && (bool) _view.playBtn.IsChecked)
            {
                PlayMedia();
                _view.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_StopAudio}");
            }
            else
            {
                Player.Pause();
                _view.Play.Content = StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_PlayAudio}");
            }
        }

        protected override void OnActivate()
        {
            //对库里过滤掉已经不存在文件
            for (int i = 0; i < Model.Count; i++)
            {
                // Each entry is first rewritten to the library-folder path of its file name, then
                // dropped if that file is missing; i-- revisits the index RemoveAt just filled.
                Model[i].FileName = AudioPathHelper.TransToLibFilePath(Model[i].FileName);
                
                if (!File.Exists(Model[i].FileName))
                {
                    Model.RemoveAt(i);
                    i--;
                }
            }

            //对配置文件所在目录下，过滤掉已经添加的文件
            string audioDir = AudioPathHelper.GetAudioDictionary();
            // Creates the folder when absent, so GetFiles does not throw for a project without
            // one.
            Directory.CreateDirectory(audioDir);
            var allFiles = Directory.GetFiles(audioDir);
            foreach (var file in allFiles)
            {
                var extension = Path.GetExtension(file);
                if (extension == null)
                {
                    continue;
                }
                // Lower-casing makes the match case-insensitive, so "BELL.WAV" is listed too.
                switch (extension.ToLower())
                {
                    case ".mp3":
                    case ".wav":
                        if (!ExsitFile(file))
                        {
                            Model.Add(_audioFilter.CreateAudioFileInfoFromFileName(file));
                        }
                        break;
                }
            }
            // Saves both the removals and the additions made above before the base activation
            // runs.
            _audioLib.Save();

            base.OnActivate();
        }


        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);

            // Only a real close tears down; StopMedia runs before the player is disposed because
            // it calls the player.
            if (close)
            {
                _audioLib.Save();
                StopMedia();
                Model.CollectionChanged -= OnModelOnCollectionChanged;
                if (_player != null)
                {
                    _player.Dispose();
                    _player = null;
                }
                if (_audioFilter != null)
                {
                    _audioFilter.Dispose();
                    _audioFilter = null;
                }
            }
        }

        public string HelpContextKey
        {
            // Fixed key used to find this dialog's help topic.
            get { return "AudioConfig"; }
        }
    }
}
