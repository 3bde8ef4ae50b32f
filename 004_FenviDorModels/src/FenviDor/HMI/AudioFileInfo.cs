/*
 * Describes one audio file in the HMI audio library: a FileId, name, stored file name, size and
 * duration. New entries get a fresh FileId in Child_Create. Fetched entries copy an
 * AudioFileInfoDto field by field, and Save writes the same fields back. Both directions force
 * FileName into the relative folder HMI\Lib\Audio\, so a path elsewhere keeps only its bare file
 * name.
 */
using System;
using System.IO;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Model;

namespace FenviDor.HMI
{
    [Serializable]
    public class AudioFileInfo : XmlModelBase<AudioFileInfo>
    {
        public static readonly PropertyInfo<Guid> FileIdProperty
            = RegisterProperty<Guid>(c => c.FileId);

        public Guid FileId
        {
            get { return GetProperty(FileIdProperty); }
            set { SetProperty(FileIdProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty
            = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        public static readonly PropertyInfo<string> FileNameProperty
            = RegisterProperty<string>(c => c.FileName);

        public string FileName
        {
            get { return GetProperty(FileNameProperty); }
            set { SetProperty(FileNameProperty, value); }
        }

        public static readonly PropertyInfo<long> FileSizeProperty
            = RegisterProperty<long>(c => c.FileSize);

        public long FileSize
        {
            get { return GetProperty(FileSizeProperty); }
            set { SetProperty(FileSizeProperty, value); }
        }

        public static readonly PropertyInfo<double> DurationProperty
            = RegisterProperty<double>(c => c.Duration);

        public double Duration
        {
            get { return GetProperty(DurationProperty); }
            set { SetProperty(DurationProperty, value); }
        }

        private AudioFileInfo()
        {

        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // Only FileId is given a value here; the other properties keep their defaults.
                FileId = Guid.NewGuid();
            }

            base.Child_Create();
        }

        public static AudioFileInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AudioFileInfo>();
        }

        [Obfuscation(Exclude = true)]
        private void Child_Fetch([NotNull]AudioFileInfoDto audioFileInfoDto)
        {
            if (audioFileInfoDto == null)
            {
                throw new ArgumentNullException("audioFileInfoDto");
            }

            using (BypassPropertyChecks)
            {
                FileId = audioFileInfoDto.FileId;
                Name = audioFileInfoDto.Name;
                // StartsWith here is case-sensitive. "C:\Sounds\beep.wav" becomes
                // "HMI\Lib\Audio\beep.wav", and so does "hmi\lib\audio\sub\beep.wav", losing its
                // subfolder. "HMI\Lib\Audio\sub\beep.wav" is kept whole.
                FileName = audioFileInfoDto.FileName.StartsWith(@"HMI\Lib\Audio\")
                    ? audioFileInfoDto.FileName
                    : Path.Combine(@"HMI\Lib\Audio\", Path.GetFileName(audioFileInfoDto.FileName));
                FileSize = audioFileInfoDto.FileSize;
                Duration = audioFileInfoDto.Duration;
            }

            // OnFetched runs after the bypass block ends, once every field holds the dto's value.
            OnFetched();
        }

        public void Save([NotNull]AudioFileInfoDto audioFileInfoDto)
        {
            if (audioFileInfoDto == null)
            {
                throw new ArgumentNullException("audioFileInfoDto");
            }

            // Fills the caller's dto. Since the folder rule matches Child_Fetch, an already
            // normalized name passes through a save and reload unchanged.
            audioFileInfoDto.FileId = FileId;
            audioFileInfoDto.Name = Name;
            // Names already under the library folder are kept as they are, subfolders included.
            // Others are rebuilt from the bare file name under the library folder.
            audioFileInfoDto.FileName = FileName != null && FileName.StartsWith(@"HMI\Lib\Audio\")
                ? FileName
                : Path.Combine(@"HMI\Lib\Audio\", Path.GetFileName(FileName));
            audioFileInfoDto.FileSize = FileSize;
            audioFileInfoDto.Duration = Duration;
        }

        /// <summary>
        /// DataPortal.FetchChild reaches the private constructor and Child_Fetch.
        /// </summary>
        public static AudioFileInfo FetchAsChild(AudioFileInfoDto audioFileInfoDto)
        {
            return DataPortal.FetchChild<AudioFileInfo>(audioFileInfoDto);
        }
    }
}
