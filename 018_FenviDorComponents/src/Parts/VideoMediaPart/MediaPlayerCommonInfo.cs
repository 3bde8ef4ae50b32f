/*
 * Holds a video player part's media settings as CSLA child objects: a flag for imported files, a
 * flag for directory auto-discovery with its directory, and a collection of media file entries.
 * Data comes in through the FetchAsChild factories, which copy DTO fields into the objects. It
 * goes out through the Save methods, which copy values into caller-supplied DTOs, with the
 * collection appending one DTO per item. AddMediaFile reads width, height and duration from a file
 * through MediaInfo and appends an entry, and each collection change re-runs the MediaFiles rule
 * and refreshes the total size display. Validation rules require at least one media source and
 * check the discovery directory only when discovery is on.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Threading;
using Csla;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Collections;
using System.Xml.Serialization;
using FenviDor.Model;
using ICSharpCode.Core;
using Torvoto.Obdetor.Commons.Media;
using Torvoto.Obdetor.Commons.IO;
using Torvoto.Presentation.Services;
using System.Text.RegularExpressions;
using MessageService = Torvoto.Presentation.Services.MessageService;

#endregion Using Directives

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// Child list of media file entries, filled only through the data portal factories and written
    /// out through Save.
    /// </summary>
    [Serializable]
    public class MediaFileCollection : XmlModelList<MediaFileCollection, MediaFileItem>
    {
        #region Factory Methods

        /// <summary>
        /// Private so instances come only from the data portal factory methods below.
        /// </summary>
        private MediaFileCollection() { }

        public static MediaFileCollection CreateAsChild()
        {
            return DataPortal.CreateChild<MediaFileCollection>();
        }

        public static MediaFileCollection FetchAsChild(IEnumerable<MediaFileItemDto> mediaFileItemDtoList)
        {
            // Passes the DTO sequence to Child_Fetch, which throws ArgumentNullException on null.
            // MediaPlayerCommonInfo avoids that case by creating an empty collection when its DTO
            // has no list.
            return DataPortal.FetchChild<MediaFileCollection>(mediaFileItemDtoList);
        }

        #endregion Factory Methods

        #region Data Access

        [Obfuscation]
        private void Child_Fetch(IEnumerable<MediaFileItemDto> mediaFileItemDtoList)
        {
            if (mediaFileItemDtoList == null)
                throw new ArgumentNullException("mediaFileItemDtoList");

            // Each DTO becomes one child item in the same order, so a fetch followed by Save
            // reproduces the list order.
            foreach (var mediaFileItemDto in mediaFileItemDtoList)
            {
                Add(MediaFileItem.FetchAsChild(mediaFileItemDto));
            }
        }

        #endregion Data Access

        /// <summary>
        /// Appends to the list it is given without clearing it: a list already holding three DTOs
        /// ends with five after saving two items, so callers wanting an exact copy pass an empty
        /// list.
        /// </summary>
        public void Save(ICollection<MediaFileItemDto> mediaFileItemDtoList)
        {
            if (mediaFileItemDtoList == null)
                throw new ArgumentNullException("mediaFileItemDtoList");

            foreach (var mediaFileItem in this)
            {
                // A fresh DTO per item keeps items from overwriting each other's values.
                var mediaFileItemDto = new MediaFileItemDto();
                mediaFileItem.Save(mediaFileItemDto);
                mediaFileItemDtoList.Add(mediaFileItemDto);
            }
        }
    }

    /// <summary>
    /// One imported media file: name, byte size, pixel dimensions, play length and the path it was
    /// imported from, plus two display strings derived from these.
    /// </summary>
    [Serializable]
    public class MediaFileItem : XmlModelBase<MediaFileItem>
    {
        #region Business Properties

        public static readonly PropertyInfo<string> FileNameProperty = RegisterProperty<string>(c => c.FileName);
        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }

        public static readonly PropertyInfo<long> FileSizeProperty = RegisterProperty<long>(c => c.FileSize);
        public long FileSize
        {
            get { return GetProperty(FileSizeProperty); }
            set { SetProperty(FileSizeProperty, value); }
        }

        public static readonly PropertyInfo<int> VideoWidthProperty = RegisterProperty<int>(c => c.VideoWidth);
        public int VideoWidth
        {
            get { return GetProperty(VideoWidthProperty); }
            set { SetProperty(VideoWidthProperty, value); }
        }

        public static readonly PropertyInfo<int> VideoHeightProperty = RegisterProperty<int>(c => c.VideoHeight);
        public int VideoHeight
        {
            get { return GetProperty(VideoHeightProperty); }
            set { SetProperty(VideoHeightProperty, value); }
        }

        /// <summary>
        /// Filled from the duration reported in milliseconds; AddMediaFile rejects a file whose
        /// length stays TimeSpan.Zero.
        /// </summary>
        public static readonly PropertyInfo<TimeSpan> MediaLengthProperty = RegisterProperty<TimeSpan>(c => c.MediaLength);
        public TimeSpan MediaLength
        {
            get { return GetProperty(MediaLengthProperty); }
            set { SetProperty(MediaLengthProperty, value); }
        }

        /// <summary>
        /// A width of 1920 and height of 1080 give "1920x1080". The -1 values AddMediaFile stores
        /// when dimensions can't be parsed, and an unset 0, both give "NA".
        /// </summary>
        public string VideoDimensionString
        {
            get
            {
                if (VideoWidth <= 0 || VideoHeight <= 0) return "NA";
                return string.Format("{0}x{1}", VideoWidth, VideoHeight);
            }
        }

        public static readonly PropertyInfo<string> OriginalFilePathProperty = RegisterProperty<string>(c => c.OriginalFilePath);
        public string OriginalFilePath
        {
            get { return GetProperty(OriginalFilePathProperty); }
            set { SetProperty(OriginalFilePathProperty, value); }
        }

        /// <summary>
        /// Computed on each read from FileSize, so it has no backing field and relies on
        /// OnPropertyChanged below for change notices.
        /// </summary>
        public string FileSizeHumanReadable
        {
            get { return MathUtilities.GetHumanReadableFileSizeUsingShellApi(FileSize); }
        }
        #endregion Business Properties

        #region Factory Methods

        private MediaFileItem() { }

        public static MediaFileItem CreateAsChild()
        {
            return DataPortal.CreateChild<MediaFileItem>();
        }

        /// <summary>
        /// The two computed properties have no registered property of their own. Bound views
        /// refresh them only because changes to their source properties are forwarded here.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == VideoWidthProperty.Name || propertyName == VideoHeightProperty.Name)
                OnPropertyChanged("VideoDimensionString");

            if (propertyName == FileSizeProperty.Name)
                OnPropertyChanged("FileSizeHumanReadable");
        }

        public static MediaFileItem FetchAsChild(MediaFileItemDto mediaFileItemDto)
        {
            return DataPortal.FetchChild<MediaFileItem>(mediaFileItemDto);
        }

        #endregion Factory Methods

        #region Data Access

        /// <summary>
        /// Called by the data portal through FetchAsChild; BypassPropertyChecks lets the DTO values
        /// be loaded without per-setter rule checks.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(MediaFileItemDto mediaFileItemDto)
        {
            if (mediaFileItemDto == null)
                throw new ArgumentNullException("mediaFileItemDto");

            using (BypassPropertyChecks)
            {
                FileName = mediaFileItemDto.FileName;
                FileSize = mediaFileItemDto.FileSize;
                VideoWidth = mediaFileItemDto.VideoWidth;
                VideoHeight = mediaFileItemDto.VideoHeight;
                MediaLength = mediaFileItemDto.MediaLength;
                OriginalFilePath = mediaFileItemDto.OriginalFilePath;
            }
        }

        #endregion Data Access

        /// <summary>
        /// Copies all six stored fields. The two computed display strings are not written, since
        /// they are rebuilt from the stored values.
        /// </summary>
        public void Save(MediaFileItemDto mediaFileItemDto)
        {
            if (mediaFileItemDto == null)
                throw new ArgumentNullException("mediaFileItemDto");

            mediaFileItemDto.FileName = FileName;
            mediaFileItemDto.FileSize = FileSize;
            mediaFileItemDto.VideoWidth = VideoWidth;
            mediaFileItemDto.VideoHeight = VideoHeight;
            mediaFileItemDto.MediaLength = MediaLength;
            mediaFileItemDto.OriginalFilePath = OriginalFilePath;
        }
    }

    /// <summary>
    /// Media source settings for a player part, with validation that ties the two source flags to
    /// the file list and the discovery directory.
    /// </summary>
    [Serializable]
    public class MediaPlayerCommonInfo : XmlModelBase<MediaPlayerCommonInfo>
    {
        #region Business Properties

        public static readonly PropertyInfo<bool> UseImportedMediaFilesProperty = RegisterProperty<bool>(c => c.UseImportedMediaFiles);
        public bool UseImportedMediaFiles
        {
            get { return GetProperty(UseImportedMediaFilesProperty); }
            set { SetProperty(UseImportedMediaFilesProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseDirectoryAutoDiscoveryProperty = RegisterProperty<bool>(c => c.UseDirectoryAutoDiscovery);
        public bool UseDirectoryAutoDiscovery
        {
            get { return GetProperty(UseDirectoryAutoDiscoveryProperty); }
            set { SetProperty(UseDirectoryAutoDiscoveryProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so the collection is part of this object's state;
        /// the setter is private and only creation and fetch code replace it.
        /// </summary>
        public static readonly PropertyInfo<MediaFileCollection> MediaFilesProperty = RegisterProperty<MediaFileCollection>(c => c.MediaFiles, RelationshipTypes.Child);
        public MediaFileCollection MediaFiles
        {
            get { return GetProperty(MediaFilesProperty); }
            private set { SetProperty(MediaFilesProperty, value); }
        }

        public static readonly PropertyInfo<string> MediaFileSourceProperty = RegisterProperty<string>(c => c.MediaFileSource);
        public string MediaFileSource
        {
            get { return GetProperty(MediaFileSourceProperty); }
            set { SetProperty(MediaFileSourceProperty, value); }
        }

        public static readonly PropertyInfo<string> AutoDiscoveryDirectoryProperty = RegisterProperty<string>(c => c.AutoDiscoveryDirectory);
        public string AutoDiscoveryDirectory
        {
            get { return GetProperty(AutoDiscoveryDirectoryProperty); }
            set { SetProperty(AutoDiscoveryDirectoryProperty, value); }
        }

        /// <summary>
        /// Sums FileSize over all entries and formats the byte total, so files of 1,000 and 2,000
        /// bytes yield the formatted form of 3,000 bytes; an empty list sums to 0.
        /// </summary>
        public string MediaFilesTotalLength
        {
            get { return MathUtilities.GetHumanReadableFileSizeUsingShellApi(MediaFiles.Sum(x => x.FileSize)); }
        }

        #endregion Business Properties

        #region Business Methods

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Directory checks stop at the first failure. A blank value reports only the
            // missing-directory message, and the regex check runs only on values free of the
            // listed characters.
            BusinessRules.AddRule(new Lambda(AutoDiscoveryDirectoryProperty, c =>
                {
                    var self = (MediaPlayerCommonInfo)c.Target;

                    if (self.UseDirectoryAutoDiscovery)
                    {
                        if(string.IsNullOrWhiteSpace(self.AutoDiscoveryDirectory))
                        {
                            c.AddErrorResult(AutoDiscoveryDirectoryProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.PleaseEnterAValidDirectory}"));
                            return;
                        }

                        // Because IllegalCharacters includes ':' and '/', drive-letter paths such
                        // as C:\Media and forward-slash paths fail here before the regex is
                        // reached.
                        if(self.AutoDiscoveryDirectory.Any(x=>IllegalCharacters.Contains(x)))
                        {
                            c.AddErrorResult(AutoDiscoveryDirectoryProperty,
                                             string.Format(StringParser.Parse("${res:FenviDor.Components.DirectoryCharacterRestrictions}"), IllegalCharacters));
                            return;
                        }

                        // "\Media" and "\Videos\Clips\" pass, while "Media" (no leading separator)
                        // and "\Clips " (a segment ending in a space) fail.
                        if(!LocalPathRegex.IsMatch(self.AutoDiscoveryDirectory))
                        {
                            c.AddErrorResult(AutoDiscoveryDirectoryProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.PleaseEnterAValidDirectory}"));
                        }
                    }

                }));

            // Demands files only while imported media is on; with discovery alone, an empty list
            // is accepted.
            BusinessRules.AddRule(new Lambda(MediaFilesProperty, c =>
                {
                    var self = (MediaPlayerCommonInfo)c.Target;
                    if (self.MediaFiles.IsNullOrEmpty() && self.UseImportedMediaFiles)
                    {
                        c.AddErrorResult(MediaFilesProperty, StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.PleaseAddMediaFile}"));
                    }
                }));

            // Attached to UseDirectoryAutoDiscovery but reports an object-level error, since no
            // property is passed, when neither source is chosen.
            BusinessRules.AddRule(new Lambda(UseDirectoryAutoDiscoveryProperty, c =>
                {
                    var self = (MediaPlayerCommonInfo)c.Target;
                    if (!self.UseImportedMediaFiles && !self.UseDirectoryAutoDiscovery)
                    {
                        c.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.AtLeastEitherMediaFilesOrDirDiscoveryMustBeChosen}"));
                    }
                }));

            // Each Dependency re-runs the second property's rules when the first changes. Toggling
            // discovery rechecks the directory, and toggling imported files rechecks both the
            // either-or rule and the file list rule.
            BusinessRules.AddRule(new Dependency(UseDirectoryAutoDiscoveryProperty, AutoDiscoveryDirectoryProperty));
            BusinessRules.AddRule(new Dependency(UseImportedMediaFilesProperty, UseDirectoryAutoDiscoveryProperty));
            BusinessRules.AddRule(new Dependency(UseImportedMediaFilesProperty, MediaFilesProperty));
        }

        #endregion Business Methods

        #region Factory Methods

        private MediaPlayerCommonInfo() { }

        public static MediaPlayerCommonInfo CreateAsChild()
        {
            return DataPortal.CreateChild<MediaPlayerCommonInfo>();
        }

        public static MediaPlayerCommonInfo FetchAsChild(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            return DataPortal.FetchChild<MediaPlayerCommonInfo>(mediaPlayerCommonInfoDto);
        }

        /// <summary>
        /// Sets the default directory "\Media", which passes both directory checks, before the base
        /// create runs, so that call sees these initial values.
        /// </summary>
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                MediaFiles = MediaFileCollection.CreateAsChild();
                AutoDiscoveryDirectory = @"\Media";
                // Init must follow the MediaFiles assignment because it subscribes to that
                // specific collection instance.
                Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// Reached from Child_Fetch, which calls it explicitly after MediaFiles has been replaced.
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();
            Init();
        }

        /// <summary>
        /// The handler is attached again after deserialization so the rebuilt collection keeps
        /// driving rule checks and size notifications.
        /// </summary>
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            Init();
        }

        private void Init()
        {
            MediaFiles.CollectionChanged += MediaFiles_CollectionChanged;
        }

        /// <summary>
        /// Any add, remove or reset re-runs the MediaFiles rule, so removing the last file while
        /// imported media is on raises the please-add error at once. The size total is then
        /// re-announced for bindings.
        /// </summary>
        void MediaFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(MediaFilesProperty);

            OnPropertyChanged("MediaFilesTotalLength");
        }

        #endregion Factory Methods

        #region Command Methods

        /// <summary>
        /// Characters rejected in the auto-discovery directory. The same string is inserted into
        /// the error message so the user sees the list.
        /// </summary>
        protected const string IllegalCharacters = @"/:*?""<>|.;[]{}~@#$%&()-+=";
        /// <summary>
        /// Requires a leading separator, then segments split by \ or /, each ending in a
        /// non-whitespace character, with an optional trailing separator.
        /// </summary>
        protected static Regex LocalPathRegex = new Regex(@"^[\\/](?:[^\\/:*?""<>|\r\n]*[^\\/:*?""<>|\s][\\/])*[^\\/:*?""<>|\r\n]*[^\\/:*?""<>|\s][\\/]?$", RegexOptions.Compiled);
        /// <summary>
        /// Reads the first video stream's width and height and the general stream's duration, then
        /// appends a new entry to MediaFiles, which fires the collection change handler.
        /// </summary>
        public void AddMediaFile(string path)
        {
            var info = new MediaInfo();
            try
            {
                var fileInfo = new FileInfo(path);
                info.Open(path);

                string width = info.Get(StreamKind.Video, 0, "Width");
                string height = info.Get(StreamKind.Video, 0, "Height");
                string duration = info.Get(StreamKind.General, 0, "Duration");

                var mediaFileItem = MediaFileItem.CreateAsChild();
                mediaFileItem.OriginalFilePath = path;
                // A duration that can't be converted leaves MediaLength at its default of zero.
                // The next check turns that into a FormatException, and the item is never added.
                try
                {
                    mediaFileItem.MediaLength = TimeSpan.FromMilliseconds(Convert.ToDouble(duration));
                }
                catch
                {
                }
                if(mediaFileItem.MediaLength==TimeSpan.Zero)
                {
                    throw new FormatException("文件格式错误或文件已损坏");
                }

                // If either dimension fails to convert, both are set to -1 so the pair stays
                // consistent and displays as "NA".
                try
                {
                    mediaFileItem.VideoWidth = Convert.ToInt32(width);
                    mediaFileItem.VideoHeight = Convert.ToInt32(height);
                }
                catch
                {
                    mediaFileItem.VideoWidth = mediaFileItem.VideoHeight = -1;
                }

                mediaFileItem.FileName = fileInfo.Name;
                mediaFileItem.FileSize = fileInfo.Length;
                MediaFiles.Add(mediaFileItem);
            }
            finally
            {
                // Runs on every path, including the FormatException above, so the MediaInfo handle
                // is closed whether or not an entry was added.
                info.Close();
            }
        }

        /// <summary>
        /// A file that still exists and is reported in use is kept, and a warning is shown. A file
        /// no longer on disk is removed without that check.
        /// </summary>
        public void RemoveMediaFile(MediaFileItem file)
        {
            if (File.Exists(file.OriginalFilePath) && FileUtilities.IsFileInUse(file.OriginalFilePath))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.FileInUse}"),
                    StringParser.Parse("${res:FenviDor.Components.Parts.VedioMediaPart.MediaPlayerCommonInfo.Information}"),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }
            MediaFiles.Remove(file);
        }
        #endregion Command Methods

        #region Data Access

        /// <summary>
        /// Loads the settings under BypassPropertyChecks, then calls OnFetched itself so Init
        /// subscribes to the newly assigned collection.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            if (mediaPlayerCommonInfoDto == null)
                throw new ArgumentNullException("mediaPlayerCommonInfoDto");

            using (BypassPropertyChecks)
            {
                UseImportedMediaFiles = mediaPlayerCommonInfoDto.UseImportedMediaFiles;
                UseDirectoryAutoDiscovery = mediaPlayerCommonInfoDto.UseDirectoryAutoDiscovery;
                // A DTO without a file list gets an empty MediaFiles collection here.
                if (mediaPlayerCommonInfoDto.MediaFiles != null)
                {
                    MediaFiles = MediaFileCollection.FetchAsChild(mediaPlayerCommonInfoDto.MediaFiles);
                }
                else
                {
                    MediaFiles = MediaFileCollection.CreateAsChild();
                }
                MediaFileSource = mediaPlayerCommonInfoDto.MediaFileSource;
                AutoDiscoveryDirectory = mediaPlayerCommonInfoDto.AutoDiscoveryDirectory;
            }

            OnFetched();
        }

        #endregion Data Access

        /// <summary>
        /// Writes scalar settings directly. File entries are appended to the DTO's existing list,
        /// or to a new list sized to the current count when the DTO has none.
        /// </summary>
        public void Save(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            if (mediaPlayerCommonInfoDto == null)
                throw new ArgumentNullException("mediaPlayerCommonInfoDto");

            mediaPlayerCommonInfoDto.UseImportedMediaFiles = UseImportedMediaFiles;
            mediaPlayerCommonInfoDto.UseDirectoryAutoDiscovery = UseDirectoryAutoDiscovery;
            if (MediaFiles != null)
            {
                if (mediaPlayerCommonInfoDto.MediaFiles == null)
                {
                    mediaPlayerCommonInfoDto.MediaFiles = new List<MediaFileItemDto>(MediaFiles.Count);
                }

                MediaFiles.Save(mediaPlayerCommonInfoDto.MediaFiles);
            }

            mediaPlayerCommonInfoDto.MediaFileSource = MediaFileSource;
            mediaPlayerCommonInfoDto.AutoDiscoveryDirectory = AutoDiscoveryDirectory;
        }
    }
}
