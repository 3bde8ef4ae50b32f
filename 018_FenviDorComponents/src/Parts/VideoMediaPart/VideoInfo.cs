/*
 * Holds the video recording settings of an HMI part as a CSLA child business object: whether video
 * is used, the save area, a storage directory, full-storage handling, a low-storage alarm with its
 * notice register, a clear-history register and a compression ratio. The three AddressInfo
 * registers are created as Word addresses whenever none are supplied, and Init subscribes to their
 * PropertyChanged so that editing a register reruns the parent's rule for it. Init runs on every
 * path that produces an instance: Child_Create, Child_Fetch through OnFetched, and OnDeserialized.
 * Lambda rules check the registers and the directory only while IsUseVideo is on, and Dependency
 * rules rerun them when the enabling flags change. Save copies everything back into a
 * VideoInfoDto.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using ICSharpCode.Core;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.VideoMediaPart;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    [Serializable]
    public class VideoInfo : XmlModelBase<VideoInfo>
    {
        #region Properties
        /// <summary>
        /// Master switch: each lambda rule in this class skips its checks when this is false.
        /// </summary>
        public static readonly PropertyInfo<bool> IsUseVideoProperty =
            RegisterProperty<bool>(c => c.IsUseVideo);
        public bool IsUseVideo
        {
            get { return GetProperty(IsUseVideoProperty); }
            set { SetProperty(IsUseVideoProperty, value); }
        }
        
        public static readonly PropertyInfo<VideoSaveAreaType> SaveAreaProperty =
            RegisterProperty<VideoSaveAreaType>(c => c.SaveArea);
        public VideoSaveAreaType SaveArea
        {
            get { return GetProperty(SaveAreaProperty); }
            set { SetProperty(SaveAreaProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> RecordAndStopProperty =
            RegisterProperty<AddressInfo>(c => c.RecordAndStop, RelationshipTypes.Child);
        public AddressInfo RecordAndStop
        {
            get { return GetProperty(RecordAndStopProperty); }
            // Private setter: only Child_Create and Child_Fetch replace the register object;
            // callers edit the existing one.
            private set { SetProperty(RecordAndStopProperty, value); }
        }
        
        public static readonly PropertyInfo<string> StorageDirectoryProperty =
            RegisterProperty<string>(c => c.StorageDirectory);
        public string StorageDirectory
        {
            get { return GetProperty(StorageDirectoryProperty); }
            set { SetProperty(StorageDirectoryProperty, value); }
        }

        public static readonly PropertyInfo<VideoStorageFullType> StorageFullProperty =
            RegisterProperty<VideoStorageFullType>(c => c.StorageFull);
        public VideoStorageFullType StorageFull
        {
            get { return GetProperty(StorageFullProperty); }
            set { SetProperty(StorageFullProperty, value); }
        }
        
        public static readonly PropertyInfo<bool> IsStorageNotEnoughAlarmProperty =
            RegisterProperty<bool>(c => c.IsStorageNotEnoughAlarm);
        public bool IsStorageNotEnoughAlarm
        {
            get { return GetProperty(IsStorageNotEnoughAlarmProperty); }
            set { SetProperty(IsStorageNotEnoughAlarmProperty, value); }
        }

        public static readonly PropertyInfo<int> FreeStorageProperty =
            RegisterProperty<int>(c => c.FreeStorage);
        public int FreeStorage
        {
            get { return GetProperty(FreeStorageProperty); }
            set { SetProperty(FreeStorageProperty, value); }
        }
        
        public static readonly PropertyInfo<AddressInfo> NoticeRegisterProperty =
            RegisterProperty<AddressInfo>(c => c.NoticeRegister, RelationshipTypes.Child);
        public AddressInfo NoticeRegister
        {
            get { return GetProperty(NoticeRegisterProperty); }
            private set { SetProperty(NoticeRegisterProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsClearHisRegisterProperty =
            RegisterProperty<bool>(c => c.IsClearHisRegister);
        public bool IsClearHisRegister
        {
            get { return GetProperty(IsClearHisRegisterProperty); }
            set { SetProperty(IsClearHisRegisterProperty, value); }
        }
        
        public static readonly PropertyInfo<AddressInfo> ClearHisRegisterProperty =
            RegisterProperty<AddressInfo>(c => c.ClearHisRegister, RelationshipTypes.Child);
        public AddressInfo ClearHisRegister
        {
            get { return GetProperty(ClearHisRegisterProperty); }
            private set { SetProperty(ClearHisRegisterProperty, value); }
        }
        

        public static readonly PropertyInfo<VideoCompressionRatioType> CompressionRatioProperty =
            RegisterProperty<VideoCompressionRatioType>(c => c.CompressionRatio);
        public VideoCompressionRatioType CompressionRatio
        {
            get { return GetProperty(CompressionRatioProperty); }
            set { SetProperty(CompressionRatioProperty, value); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Private so that instances are only made through DataPortal by the factory methods.
        /// </summary>
        private VideoInfo()
        {
            /* require use of factory method */
        }

        public static VideoInfo CreateAsChild()
        {
            return DataPortal.CreateChild<VideoInfo>();
        }

        protected override void Child_Create()
        {
            // Defaults are assigned without running the business rules on each assignment.
            using (BypassPropertyChecks)
            {
                RecordAndStop = AddressInfo.CreateAsChild();
                RecordAndStop.AddressType = AddressType.Word;
                // This default passes every directory check: 6 bytes, a leading backslash, more
                // than one character, and a rest "VEDIO" with no invalid character, no double
                // backslash and no space after a separator.
                StorageDirectory = @"\VEDIO";
                FreeStorage = 10;
                NoticeRegister = AddressInfo.CreateAsChild();
                NoticeRegister.AddressType = AddressType.Word;
                ClearHisRegister = AddressInfo.CreateAsChild();
                ClearHisRegister.AddressType = AddressType.Word;
                CompressionRatio = VideoCompressionRatioType.High;

                // Init needs all three registers, so it comes after they are created.
                Init();
            }

            base.Child_Create();
        }

        protected override void OnFetched()
        {
            base.OnFetched();

            // Child_Fetch calls OnFetched at its end, so the fetch path attaches the register
            // handlers here.
            Init();
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // After deserialisation the restored registers get their handlers through Init again.
            Init();
        }

        /// <summary>
        /// This assumes all three registers are non-null. Child_Fetch creates new instances
        /// when the DTO parts are null, but Init can be called more than once on the same children,
        /// and each call adds another handler.
        /// </summary>
        private void Init()
        {
            RecordAndStop.PropertyChanged += RecordAndStop_PropertyChanged;
            NoticeRegister.PropertyChanged += NoticeRegister_PropertyChanged;
            ClearHisRegister.PropertyChanged += ClearHisRegister_PropertyChanged;
        }

        private void RecordAndStop_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the register, whatever its name, reruns the rules of
            // RecordAndStop on this object.
            CheckRulesAndNotifyChanged(RecordAndStopProperty);
        }

        private void NoticeRegister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(NoticeRegisterProperty);
        }

        private void ClearHisRegister_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CheckRulesAndNotifyChanged(ClearHisRegisterProperty);
        }

        /// <summary>
        /// Public entry point that reruns every rule of this object, for callers outside the class.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // A change to IsUseVideo must rerun the RecordAndStop rule, because that rule is
            // skipped while video is off.
            BusinessRules.AddRule(new Dependency(IsUseVideoProperty, RecordAndStopProperty));
            AddRecordAndStopRules();

            BusinessRules.AddRule(new Dependency(IsUseVideoProperty, StorageDirectoryProperty));
            AddStorageDirectoryRules();

            // A change to IsUseVideo reruns the rules of both IsStorageNotEnoughAlarm and
            // NoticeRegister. The next line reruns NoticeRegister when the alarm flag changes,
            // since its rule reads both flags.
            BusinessRules.AddRule(new Dependency(IsUseVideoProperty, IsStorageNotEnoughAlarmProperty, NoticeRegisterProperty));
            BusinessRules.AddRule(new Dependency(IsStorageNotEnoughAlarmProperty, NoticeRegisterProperty));
            AddNoticeRegisterRules();

            // Same pattern as the notice register: the clear-history rule reads IsUseVideo and
            // IsClearHisRegister, so a change to either reruns it.
            BusinessRules.AddRule(new Dependency(IsUseVideoProperty, IsClearHisRegisterProperty, ClearHisRegisterProperty));
            BusinessRules.AddRule(new Dependency(IsClearHisRegisterProperty, ClearHisRegisterProperty));
            AddClearHisRegisterRules();
        }

        private void AddRecordAndStopRules()
        {
            Lambda rule = new Lambda(RecordAndStopProperty, t =>
            {
                VideoInfo entity = t.Target as VideoInfo;
                if (entity.IsUseVideo)
                {
                    // IsValid is the register's own validation result. It is checked before the
                    // empty abbreviation, and each failure returns so only one message is reported
                    // at a time.
                    if (!entity.RecordAndStop.IsValid)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressError}"));
                        return;
                    }
                    if(string.IsNullOrEmpty(entity.RecordAndStop.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressNull}"));
                        return;
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddStorageDirectoryRules()
        {
            Lambda rule = new Lambda(StorageDirectoryProperty, t =>
            {
                VideoInfo entity = t.Target as VideoInfo;
                if (entity.IsUseVideo)
                {
                    string storageDirectory = entity.StorageDirectory;
                    // Checks run in order, and the first failure is the only error reported. Null,
                    // empty or whitespace gives NameRequired.
                    if (string.IsNullOrWhiteSpace(storageDirectory))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.NameRequired}"));
                        return;
                    }
                    // Counts bytes in Encoding.Default, not characters, so a character that takes
                    // several bytes in that encoding uses more of the 128 limit.
                    if (System.Text.Encoding.Default.GetByteCount(storageDirectory) > 128)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.StorageDirectoryLength128}"));
                        return;
                    }
                    // Substring(0, 1) is in range because the whitespace check above guarantees at
                    // least one character.
                    if (storageDirectory.Substring(0, 1) != @"\")
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.StorageDirectoryFirst}"));
                        return;
                    }
                    // A lone "\" has no folder name and gets the same NameRequired message as an
                    // empty value.
                    if (storageDirectory.Length == 1)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.NameRequired}"));
                        return;
                    }
                    // Only the part after the leading backslash is checked. Backslashes inside it
                    // are allowed, so nested folders such as "\a\b" pass.
                    if (ContainsInvalidFileNameChar(storageDirectory.Substring(1)))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.NotValidLocation}"));
                        return;
                    }
                    // Example: "\\a" gives the rest "\a", which starts with a backslash and is
                    // rejected; "\a\\b" gives "a\\b", which contains a doubled one.
                    if (CheckStorageDirectory(storageDirectory.Substring(1)))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.NotAllowLoaction}"));
                        return;
                    }
                    // Example: "\ a" is rejected because the name starts with a space, and "\a\ b"
                    // because a space follows a separator.
                    if (CheckStorageDirectorySpace(storageDirectory.Substring(1)))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.NotAllowSpace}"));
                        return;
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddNoticeRegisterRules()
        {
            Lambda rule = new Lambda(NoticeRegisterProperty, t =>
            {
                VideoInfo entity = t.Target as VideoInfo;
                // Checked only when video is on and the low-storage alarm is enabled.
                if (entity.IsUseVideo && entity.IsStorageNotEnoughAlarm)
                {
                    if (!entity.NoticeRegister.IsValid)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(entity.NoticeRegister.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressNull}"));
                        return;
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private void AddClearHisRegisterRules()
        {
            Lambda rule = new Lambda(ClearHisRegisterProperty, t =>
            {
                VideoInfo entity = t.Target as VideoInfo;
                // Checked only when video is on and clearing history is enabled.
                if (entity.IsUseVideo && entity.IsClearHisRegister)
                {
                    if (!entity.ClearHisRegister.IsValid)
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressError}"));
                        return;
                    }
                    if (string.IsNullOrEmpty(entity.ClearHisRegister.Abbreviation))
                    {
                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.VedioAndMedia.VideoView.AddressNull}"));
                        return;
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }

        private static bool ContainsInvalidFileNameChar(string fileName)
        {
            // Path.GetInvalidFileNameChars includes the directory separator on Windows, so '\\' is
            // exempted to allow subfolders. Returns true at the first other invalid character
            // found.
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                if (fileName.Contains(c) && c != '\\')
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 禁止使用连续两个反斜杠.
        /// </summary>
        private static bool CheckStorageDirectory(string directory)
        {
            // The argument is never empty here: the caller passes Substring(1) of a string longer
            // than one character.
            if (directory.Substring(0, 1) == @"\")
            {
                return true;
            }
            // Stops at Length - 2 so that Substring(i, 2) stays in range. The pair test alone
            // decides, since "\\" already starts with a backslash.
            for (int i = 0; i < directory.Length - 1; i++)
            {
                if (directory.Substring(i, 1) == @"\" && directory.Substring(i, 2) == @"\\")
                {
                    return true;
                }
            }
            return false;

        }

        private static bool CheckStorageDirectorySpace(string directory)
        {
            // A space directly after the leading backslash of the full path is rejected here.
            if (directory.Substring(0, 1) == " ")
            {
                return true;
            }
            for (int i = 0; i < directory.Length - 1; i++)
            {
                // Finds a space right after any inner separator. The loop bounds are the same as
                // in CheckStorageDirectory.
                if (directory.Substring(i, 1) == @"\" && directory.Substring(i, 2) == @"\ ")
                {
                    return true;
                }
            }
            return false;

        }

        /// <summary>
        /// DataPortal calls Child_Fetch with this DTO. A null DTO ends in ArgumentNullException
        /// there.
        /// </summary>
        public static VideoInfo FetchAsChild(VideoInfoDto videoInfoDto)
        {
            return DataPortal.FetchChild<VideoInfo>(videoInfoDto);
        }

        [Obfuscation]
        private void Child_Fetch(VideoInfoDto videoInfoDto)
        {
            if (videoInfoDto == null)
            {
                throw new ArgumentNullException("videoInfoDto");
            }

            using (BypassPropertyChecks)
            {
                {
                    IsUseVideo = videoInfoDto.IsUseVideo;
                    // Enum fields are converted with FromDto, and Save converts them back with
                    // ToDto.
                    SaveArea = videoInfoDto.SaveArea.FromDto();
                    // A null address in the DTO is replaced by a new Word address, as in
                    // Child_Create, so Init always has an object to
                    // attach to.
                    if (videoInfoDto.RecordAndStop != null)
                    {
                        RecordAndStop = AddressInfo.FetchAsChild(videoInfoDto.RecordAndStop);
                    }
                    else
                    {
                        RecordAndStop = AddressInfo.CreateAsChild();
                        RecordAndStop.AddressType = AddressType.Word;
                    }
                    StorageDirectory = videoInfoDto.StorageDirectory;
                    // Scalar fields are copied as stored, without validation. The rules run later,
                    // when the flags or registers change, or through CheckRules.
                    StorageFull = videoInfoDto.StorageFull.FromDto();
                    IsStorageNotEnoughAlarm = videoInfoDto.IsStorageNotEnoughAlarm;
                    FreeStorage = videoInfoDto.FreeStorage;
                    if (videoInfoDto.NoticeRegister != null)
                    {
                        NoticeRegister = AddressInfo.FetchAsChild(videoInfoDto.NoticeRegister);
                    }
                    else
                    {
                        NoticeRegister = AddressInfo.CreateAsChild();
                        NoticeRegister.AddressType = AddressType.Word;
                    }
                    IsClearHisRegister = videoInfoDto.IsClearHisRegister;
                    if (videoInfoDto.ClearHisRegister != null)
                    {
                        ClearHisRegister = AddressInfo.FetchAsChild(videoInfoDto.ClearHisRegister);
                    }
                    else
                    {
                        ClearHisRegister = AddressInfo.CreateAsChild();
                        ClearHisRegister.AddressType = AddressType.Word;
                    }
                    CompressionRatio = videoInfoDto.CompressionRatio.FromDto();
                }
            }

            // Called after the bypass block, once all three registers are assigned, so Init inside
            // OnFetched attaches to the final objects.
            OnFetched();
        }

        public void Save(VideoInfoDto videoInfoDto)
        {
            if (videoInfoDto == null)
            {
                throw new ArgumentNullException("videoInfoDto");
            }

            // Fills the caller's DTO in place. Each field is copied; nothing new is returned.
            videoInfoDto.IsUseVideo = IsUseVideo;
            videoInfoDto.SaveArea = SaveArea.ToDto();
            if (RecordAndStop != null)
            {
                // An existing address DTO is reused and overwritten, and a new one is made only
                // when missing. A null register would leave the DTO's entry as it was.
                if (videoInfoDto.RecordAndStop == null)
                {
                    videoInfoDto.RecordAndStop = new AddressInfoDto();
                }

                RecordAndStop.Save(videoInfoDto.RecordAndStop);
            }
            videoInfoDto.StorageDirectory = StorageDirectory;
            videoInfoDto.StorageFull = StorageFull.ToDto();
            videoInfoDto.IsStorageNotEnoughAlarm = IsStorageNotEnoughAlarm;
            videoInfoDto.FreeStorage = FreeStorage;
            if (NoticeRegister != null)
            {
                if (videoInfoDto.NoticeRegister == null)
                {
                    videoInfoDto.NoticeRegister = new AddressInfoDto();
                }

                NoticeRegister.Save(videoInfoDto.NoticeRegister);
            }
            videoInfoDto.IsClearHisRegister = IsClearHisRegister;
            if (ClearHisRegister != null)
            {
                if (videoInfoDto.ClearHisRegister == null)
                {
                    videoInfoDto.ClearHisRegister = new AddressInfoDto();
                }

                ClearHisRegister.Save(videoInfoDto.ClearHisRegister);
            }
            videoInfoDto.CompressionRatio = CompressionRatio.ToDto();
        }
        #endregion
    }
}
