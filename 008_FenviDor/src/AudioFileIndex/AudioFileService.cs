/*
 * Assigns sequential 16-bit build ids to audio file Guids and keeps the loaded library's file
 * models. LoadLibrary must run first: it creates the Guid-to-model dictionary that SetAudios,
 * AddLibrary, Exists and GetAudios read, and that dictionary is null before then. SetAudios and
 * GetAudioBuildId fill an ordered id list whose positions define the build ids, and GetAudios
 * returns models in that order.
 */
using Torvoto;
using FenviDor.Build.Common.Structs;
using AudioInfos;
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Models;
using FreezableService = FenviDor.Build.Services.FreezableService;

namespace AudioFileIndex
{
    internal class AudioFileService : FreezableService, IAudioInfoService, IReadonlyAudioService
    {
        /// <summary>
        /// Order matters: an id's build number is its index plus one.
        /// </summary>
        readonly List<Guid> audioIdList;
        Dictionary<Guid, AudioFileModel> audioToTupleDict = null;

        public AudioFileService()
        {
            audioIdList = new List<Guid>();
        }

        public void LoadLibrary([Torvoto.Annotations.NotNull] AudioLibModel audioLibModel)
        {
            if (audioLibModel == null) throw new ArgumentNullException(nameof(audioLibModel));
            
            // Replaces any earlier dictionary; ToDictionary throws ArgumentException if two files
            // share a FileId.
            audioToTupleDict = audioLibModel.FileCollection.ToDictionary(t => t.FileId, t => t);
        }

        public IEnumerable<AudioFileModel> GetAudios()
        {
            CheckIsFrozen();
            foreach (var audioId in audioIdList) yield return audioToTupleDict.First(t => t.Key == audioId).Value;
        }

        public void SetAudios(List<AudioFileModel> a)
        {
            if (a == null) return;
            audioIdList.Clear();
            foreach (var item in a)
            {
                // An item with no library match yields a default pair, which the key check drops;
                // a repeated id is kept only at its first position.
                var audio = audioToTupleDict.Where(t => t.Value.FileId == item.FileId).FirstOrDefault();
                
                if (!audio.Key.IsEmpty() && !audioIdList.Contains(audio.Key))
                {
                    audioIdList.Add(audio.Key);
                }
            }
        }

        public void AddLibrary(AudioLibModel model)
        {
            if (model == default(AudioLibModel))
            {
                return;
            }
            
            model.FileCollection.ForEach(AddAudioFile);
        }

        public ushort GetAudioBuildId(Guid audioId)
        {
            IdentifierConstraint.Audio.CheckIdArgument(audioId, "id");

            int index = default;
            ushort ret;

            CheckIsFrozen();

            index = audioIdList.IndexOf(audioId);

            if (index < 0)
            {
                // Unknown ids are appended, so with two ids listed a new one gets 3; past 65535,
                // Convert.ToUInt16 throws OverflowException.
                int buildAudioId = (audioIdList.Count) + 1;
                audioIdList.Add(audioId);
                ret = Convert.ToUInt16(buildAudioId);
                return ret;
            }

            ret = Convert.ToUInt16(index + 1);
            return ret;
        }

        public AudioInf GetAudioInf(Guid audioId)
        {
            return new AudioInf
            {
                _id = GetAudioBuildId(audioId),
            };
        }

        public bool Exists(Guid id)
        {
            IdentifierConstraint.Audio.CheckIdArgument(id, "id");

            // Checks the library dictionary, not the build id list.
            return audioToTupleDict.ContainsKey(id);
        }

        private void AddAudioFile(AudioFileModel audio)
        {
            // The existing entry wins; a repeated FileId is ignored.
            if (!audioToTupleDict.ContainsKey(audio.FileId))
            {
                audioToTupleDict.Add(audio.FileId, audio);
            }
        }
    }
}
