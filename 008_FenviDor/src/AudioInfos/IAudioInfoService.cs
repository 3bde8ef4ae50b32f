using FenviDor.Build.Common.Structs;
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Models;

namespace AudioInfos
{
    /// <summary>
    /// The project's audio library as the build reads it: the audio files and their build ids and records.
    /// </summary>
    internal interface IAudioInfoService
    {
        IEnumerable<AudioFileModel> GetAudios();

        void SetAudios(List<AudioFileModel> a);

        ushort GetAudioBuildId(Guid audioId);

        AudioInf GetAudioInf(Guid audioId);
    }
}
