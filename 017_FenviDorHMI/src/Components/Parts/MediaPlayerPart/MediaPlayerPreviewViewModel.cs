/*
 * A view model for a media preview window. It keeps three parallel lists: full paths in PlayList,
 * file names in DisplayList, and per-file resume positions in PlayItemCaches. It drives the
 * MediaElement of the view it creates in GetView. When the view loads, the list saved in
 * Settings\RecentPlayList.xml under the project directory is read back and playback starts at the
 * first entry. On close, the current position is recorded and the caches are written back to that
 * file. Play, PageUp and PageDown all go through OnPlaying, which saves the outgoing file's
 * position and resumes the new file from its stored one. FileIndex is the shared cursor, and its
 * setter re-raises the notifications that depend on it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using Microsoft.Win32;
using Caliburn.Micro;
using Screen = Caliburn.Micro.Screen;
using FenviDor.Utility;
using System.Diagnostics;

namespace FenviDor.Hmi.Components.Parts.MediaPlayerPart
{
    /// <inheritdoc />
    public sealed class MediaPlayerPreviewViewModel : Screen
    {
        /// <inheritdoc />
        public List<PlayItemCache> PlayItemCaches { get; } = new List<PlayItemCache>();

        /// <inheritdoc />
        public MediaPlayerPreviewViewModel()
        {
            // The doubled braces escape interpolation, so Parse receives the literal text
            // ${res:MediaPlayer_Preview}.
            DisplayName = $"${{res:MediaPlayer_Preview}}".Parse();
        }

        /// <summary>
        /// Set only in GetView; every member that touches MediaPlayer depends on GetView having run
        /// first.
        /// </summary>
        private MediaPlayerPreviewView _view;

        /// <inheritdoc />
        public bool IsPlaying
        {
            get
            {
                return _isPlaying;
            }
            set
            {
                if (value == _isPlaying)
                {
                    return;
                }
                _isPlaying = value;
                NotifyOfPropertyChange(() => IsPlaying);
            }
        }

        private bool _isPlaying;

        /// <summary>
        /// The path is built once, at construction, from the current project, so a project has to
        /// be open when this view model is created.
        /// </summary>
        private readonly string _recentPlayList =
            Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,
                @"Settings\RecentPlayList.xml");

        private ObservableCollection<string> _playList = new ObservableCollection<string>();

        /// <inheritdoc />
        public ObservableCollection<string> PlayList
        {
            get
            {
                return _playList;
            }
            set
            {
                if (Equals(value, _playList))
                {
                    return;
                }
                _playList = value;
                NotifyOfPropertyChange(() => PlayList);
                NotifyOfPropertyChange(() => SelectedFile);
            }
        }

        private ObservableCollection<string> _displayList = new ObservableCollection<string>();

        /// <inheritdoc />
        public ObservableCollection<string> DisplayList
        {
            get
            {
                return _displayList;
            }
            set
            {
                if (Equals(value, _displayList))
                {
                    return;
                }
                _displayList = value;
                NotifyOfPropertyChange(() => DisplayList);
            }
        }

        private void LoadRecentPlayList()
        {
            if (!File.Exists(_recentPlayList))
            {
                return;
            }
            // The lists are cleared only when the file exists. If deserializing throws, they stay
            // empty and the error is swallowed.
            PlayItemCaches.Clear();
            PlayList.Clear();
            DisplayList.Clear();
            try
            {
                var recentPlayList = DataContractSerializerHelper.LoadDto<List<PlayItemCache>>(_recentPlayList);
                foreach (var playItemCache in recentPlayList)
                {
                    // The display name is the last backslash-separated segment of the path, for
                    // example C:\Videos\a.mp4 gives a.mp4.
                    var listPath = playItemCache.FilePath.LocalPath.Split('\\');
                    PlayList.Add(playItemCache.FilePath.LocalPath);
                    DisplayList.Add(listPath[listPath.Length - 1]);
                    PlayItemCaches.Add(playItemCache);
                }
                // Starting at index 0 makes Play resume the first entry from its saved PauseSpan
                // through OnPlaying.
                FileIndex = 0;
                Play();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <inheritdoc />
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            LoadRecentPlayList();
        }


        /// <inheritdoc />
        public override object GetView(object context = null)
        {
            // The view is kept so that the model can drive MediaPlayer directly.
            _view = new MediaPlayerPreviewView();
            return _view;
        }

        /// <inheritdoc />
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            // Only a real close records the current file's position, stops and closes the player,
            // and saves the caches. A deactivation that is not a close leaves playback alone.
            if (close)
            {
                var playItemCache =
                    PlayItemCaches.FirstOrDefault(t => t.FilePath == _view.MediaPlayer.Source);
                if (playItemCache != null)
                {
                    playItemCache.PauseSpan = _view.MediaPlayer.Position;
                }
                _view.MediaPlayer.Stop();
                _view.MediaPlayer.Close();
                DataContractSerializerHelper.SaveDto(PlayItemCaches, _recentPlayList);
            }
        }

        /// <inheritdoc />
        public void Open()
        {
            // The position is kept so that a cancelled dialog can resume from where the player
            // was.
            var span = _view.MediaPlayer.Position;
            _view.MediaPlayer.Stop();
            _view.MediaPlayer.Close();
            var openFileDialog = new OpenFileDialog
            {
                DefaultExt = "*.mp4",
                AddExtension = true,
                Filter = $"${{res:MediaPlayer_PreviewFileType}}".Parse(),
                CheckPathExists = true,
                Multiselect = true,
            };
            var dialogResult = openFileDialog.ShowDialog();
            if (dialogResult == true)
            {
                // A confirmed selection replaces all three lists, so earlier resume positions are
                // dropped; OnPlaying creates new cache entries as files are played.
                PlayList.Clear();
                DisplayList.Clear();
                PlayItemCaches.Clear();
                foreach (var file in openFileDialog.FileNames)
                {
                    var listPath = file.Split('\\');
                    PlayList.Add(file);
                    DisplayList.Add(listPath[listPath.Length - 1]);
                }

                FileIndex = 0;
                Play();
            }
            else
            {
                _view.MediaPlayer.Position = span;
                _view.MediaPlayer.Play();
            }
        }

        /// <inheritdoc />
        public void Play()
        {
            // IsPlaying becomes true even when there is nothing to play.
            IsPlaying = true;
            // Nothing starts when the list is empty or FileIndex is past the end.
            if (_playList.Any() && PlayList.Count > FileIndex)
            {
                OnPlaying(new Uri(PlayList[FileIndex]));
            }
        }

        /// <inheritdoc />
        public void Pause()
        {
            IsPlaying = false;
            _view.MediaPlayer.Pause();
        }

        /// <inheritdoc />
        public void PageDown()
        {
            // CanPageDown makes sure a next entry exists. For example, with 3 files at index 1 it
            // is true (1 < 2) and the index becomes 2; at index 2 it is false.
            if (CanPageDown && _playList.Any() && PlayList.Count > FileIndex)
            {
                FileIndex++;
                OnPlaying(new Uri(PlayList[FileIndex]));
            }
        }

        /// <inheritdoc />
        public void PageUp()
        {
            // CanPageUp requires FileIndex > 0, so the decrement never goes below 0.
            if (CanPageUp && _playList.Any() && PlayList.Count > FileIndex)
            {
                FileIndex--;
                OnPlaying(new Uri(PlayList[FileIndex]));
            }
        }

        /// <inheritdoc />
        public void MediaPlayerMouseLeftButtonDown()
        {
            // Mouse click and Space use the same toggle: pause when playing, otherwise play.
            if (IsPlaying)
            {
                Pause();
                return;
            }
            Play();
        }

        /// <inheritdoc />
        public void MediaPlayerSpaceKeyDown()
        {
            if (IsPlaying)
            {
                Pause();
                return;
            }
            Play();
        }

        private string _selectedFile;

        /// <inheritdoc />
        public string SelectedFile
        {
            get
            {
                // The getter ignores _selectedFile and derives the value from PlayList[FileIndex].
                // It returns an empty string when the index is out of range, for example index 0
                // on an empty list. The setter only stores the value and raises notifications.
                if (FileIndex > PlayList.Count - 1 || FileIndex < 0 || !PlayList.Any())
                {
                    return string.Empty;
                }
                return PlayList[FileIndex];
            }
            set
            {
                if (value == _selectedFile)
                {
                    return;
                }
                _selectedFile = value;
                NotifyOfPropertyChange(() => SelectedFile);
                NotifyOfPropertyChange(() => CanContextMenu);
            }
        }

        private int _fileIndex;

        /// <inheritdoc />
        public int FileIndex
        {
            get
            {
                return _fileIndex;
            }
            set
            {
                if (value == _fileIndex)
                {
                    return;
                }
                _fileIndex = value;
                NotifyOfPropertyChange(() => FileIndex);
                NotifyOfPropertyChange(() => CanPageDown);
                NotifyOfPropertyChange(() => CanPageUp);
                NotifyOfPropertyChange(() => SelectedFile);
            }
        }

        private bool _canNext;

        /// <inheritdoc />
        public bool CanPageDown
        {
            get
            {
                // Computed from FileIndex and PlayList.Count; the field stored by the setter is
                // never read back.
                return FileIndex < PlayList.Count - 1;
            }
            set
            {
                if (value == _canNext)
                {
                    return;
                }
                _canNext = value;
                NotifyOfPropertyChange(() => CanPageDown);
            }
        }

        private bool _canPageUp;

        /// <inheritdoc />
        public bool CanPageUp
        {
            get
            {
                return FileIndex > 0;
            }
            set
            {
                if (value == _canPageUp)
                {
                    return;
                }
                _canPageUp = value;
                NotifyOfPropertyChange(() => CanPageUp);
            }
        }

        private bool _canContextMenu;

        /// <inheritdoc />
        public bool CanContextMenu
        {
            get
            {
                // The context-menu actions are enabled only when SelectedFile resolves to a path.
                return !string.IsNullOrEmpty(SelectedFile);
            }
            set
            {
                if (value == _canContextMenu)
                {
                    return;
                }
                _canContextMenu = value;
                NotifyOfPropertyChange(() => CanContextMenu);
            }
        }

        /// <inheritdoc />
        public void Delete()
        {
            if (CanContextMenu)
            {
                // Removing at FileIndex from each list keeps the three lists aligned. A file that
                // was never played has no cache entry, so Remove gets null and removes nothing.
                var filePath = PlayList[FileIndex];
                var playItemCache = PlayItemCaches.FirstOrDefault(t => t.FilePath == new Uri(filePath));
                PlayItemCaches.Remove(playItemCache);
                PlayList.RemoveAt(FileIndex);
                DisplayList.RemoveAt(FileIndex);
            }
        }

        /// <inheritdoc />
        public void OpenFileLocation()
        {
            // Bounds check before reading PlayList, because the index is not checked elsewhere in
            // this method.
            if (FileIndex < 0 || FileIndex >= PlayList.Count)
            {
                return;
            }
            var fileInfo = new FileInfo(PlayList[FileIndex]);

            var path = fileInfo.FullName;
            try
            {
                // explorer.exe with /select opens the containing folder with the file highlighted;
                // any failure to start it is swallowed.
                new Process { StartInfo = { FileName = "explorer.exe", Arguments = " /select,\"" + path + "\" " } }.Start();
            }
            catch (Exception)
            {
                // ignored
            }
        }


        private void OnPlaying(Uri path)
        {
            // Makes sure the new path has a cache entry; a file seen for the first time starts at
            // one second.
            if (PlayItemCaches.All(t => t.FilePath != path))
            {
                PlayItemCaches.Add(new PlayItemCache { FilePath = path, PauseSpan = TimeSpan.FromSeconds(1) });
            }
            // Before the source switches, the outgoing file's current position is saved into its
            // cache entry.
            if (_view.MediaPlayer.Source != null && PlayItemCaches.Any(t => t.FilePath == _view.MediaPlayer.Source))
            {
                PlayItemCaches.First(t => t.FilePath == _view.MediaPlayer.Source).PauseSpan = _view.MediaPlayer.Position;
            }
            // The source is reassigned only when the Uri differs, so playing the current file
            // again does not reload it.
            if (_view.MediaPlayer.Source != path)
            {
                _view.MediaPlayer.Source = path;
            }
            // Resumes from the cached position. For example, a file left at 00:02:30 restarts
            // there. After Pause then Play on the same file, the position is saved and restored
            // unchanged.
            _view.MediaPlayer.Position = PlayItemCaches.First(t => t.FilePath == path).PauseSpan;
            _view.MediaPlayer.Play();
        }


        /// <summary>
        /// The DataContract and DataMember names fix the XML element names in RecentPlayList.xml.
        /// EmitDefaultValue false leaves out a null FilePath or a zero PauseSpan.
        /// </summary>
        [DataContract(Name = "PlayItemCache", Namespace = "http://schemas.torvoto.com/fs/model/1")]
        public class PlayItemCache
        {
            [DataMember(Name = "FilePath", EmitDefaultValue = false)]
            public Uri FilePath { get; set; }

            [DataMember(Name = "PauseSpan", EmitDefaultValue = false)]
            public TimeSpan PauseSpan { get; set; }
        }
    }
}
