using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Audio;
using FenviDor.Hmi.Models;

namespace AudioServices
{
    /// <summary>
    /// 语音服务。
    /// </summary>
    internal interface IAudioLibrary : IReadonlyAudioService
    {
        /// <summary>
        /// 获取一个语音文件信息。
        /// </summary>
        /// <param name="audioId">语音Id。</param>
        /// <returns>语音文件信息。</returns>
        [NotNull]
        AudioInfo GetAudioInf(Guid audioId);

        /// <summary>
        /// 获取一个语音文件的构建Id。
        /// </summary>
        /// <param name="audioId">语音Id。</param>
        /// <returns>语音文件的构建Id。</returns>
        UInt16 GetAudioBuildId(Guid audioId);

        /// <summary>
        /// 获取语音文件模型。
        /// </summary>
        /// <returns>语音文件模型。</returns>
        [NotNull]
        IEnumerable<AudioFileModel> GetAudios();

        /// <summary>
        /// 冻结服务。
        /// </summary>
        void Freeze();
    }
}
