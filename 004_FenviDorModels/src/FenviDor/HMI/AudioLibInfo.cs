/*
 * Represents the audio library's configuration file, stored at the relative path in
 * RelativeFileName, holding the collection of audio files and a LastPath string. Loading reads an
 * AudioLibInfoDto from the file with DataContractSerializerHelper and copies it in through
 * LoadFromDto. Saving builds a new dto in SaveTo and writes it to the file. It then records a
 * performance log entry and queues an AudioConfig build item.
 */
using System;
using System.Reflection;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Utility;

namespace FenviDor.HMI
{
    [Serializable]
    public class AudioLibInfo : XmlFileModelBase<AudioLibInfo>
    {
        public const string RelativeFileName = @"HMI\Lib\Audio\Audio.cfg";

        public static readonly PropertyInfo<AudioFileCollection> FileCollectionProperty
            = RegisterProperty<AudioFileCollection>(c => c.FileCollection, RelationshipTypes.Child);

        public AudioFileCollection FileCollection
        {
            get { return GetProperty(FileCollectionProperty); }
            private set { SetProperty(FileCollectionProperty, value); }
        }

        public static readonly PropertyInfo<string> LastPathProperty
            = RegisterProperty<string>(c => c.LastPath);

        public string LastPath
        {
            get { return GetProperty(LastPathProperty); }
            set { SetProperty(LastPathProperty, value); }
        }

        private AudioLibInfo()
        {
        }
        
        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                // A new library starts with an empty file collection rather than null.
                FileCollection = AudioFileCollection.CreateAsChild();
            }

            base.Child_Create();
        }

        private void LoadFromDto(AudioLibInfoDto audioLibInfoDto)
        {
            if (audioLibInfoDto == null)
            {
                throw new ArgumentNullException("audioLibInfoDto");
            }

            using (BypassPropertyChecks)
            {
                // When the file holds no collection, FileCollection keeps whatever value it had
                // before the load.
                if (audioLibInfoDto.FileCollection != null)
                {
                    FileCollection =
                        AudioFileCollection.FetchAsChild(audioLibInfoDto.FileCollection);
                }
                LastPath = audioLibInfoDto.LastPath;
            }
        }

        [Obfuscation(Exclude = true)]
        protected override void Child_Fetch([NotNull] string fileName)
        {
            // The base fetch runs first, before the dto is read from the same file name.
            base.Child_Fetch(fileName);
            
            var dto = DataContractSerializerHelper.LoadDto<AudioLibInfoDto>(fileName);
            LoadFromDto(dto);
        }

        protected override void Save(string fileName)
        {
            // The log entry and build item follow only after SaveDto returns; an exception while
            // writing skips both.
            DataContractSerializerHelper.SaveDto(SaveTo(), fileName);

            PerfLog.AddPerfLog("Save AudioLibInfo");

            BuildQueueService.AddBuildItem(BuildItemType.AudioConfig);
        }

        private AudioLibInfoDto SaveTo()
        {
            var info = new AudioLibInfoDto();

            if (FileCollection != null)
            {
                if (info.FileCollection == null)
                {
                    // The list is sized to the child count up front, and the collection's Save
                    // then appends one dto per entry.
                    info.FileCollection = new System.Collections.Generic.List<AudioFileInfoDto>(FileCollection.Count);
                }
                FileCollection.Save(info.FileCollection);
            }

            info.LastPath = LastPath;

            return info;
        }
    }
}
