/*
 * Exposes the current project's audio library through static methods registered with Service
 * names, plus an instance Exists for the audio service interfaces. The open and select methods
 * show AudioConfigViewModel as a modal dialog, created with false and true respectively. Selection
 * returns the dialog's SelectedItem only on a true dialog result. Lookups by id search the
 * library's FileCollection and return null or an empty string when the library or the file is
 * missing.
 */
using Caliburn.Micro;
using FenviDor.Project;
using System;
using System.Linq;
using Torvoto;
using Torvoto.Core;
using FenviDor.Hmi.Audio;

namespace FenviDor.HMI
{
    public class AudioService: IAudioService,IReadonlyAudioService
    {

        /// <summary>
        /// 打开HMI语音库
        /// </summary>
        [Service("HMI.OpenHMIAudioLib")]
        public static void OpenHMIAudioLib()
        {
            var model = new AudioConfigViewModel(false);
            IoC.Get<IWindowManager>().ShowDialog(model);
        }

        /// <summary>
        /// 选择HMI音频文件
        /// </summary>
        /// <returns>音频文件</returns>
        [Service("HMI.SelectHMIAudioFile")]
        public static AudioFileInfo SelectHMIAudioFile()
        {
            var model = new AudioConfigViewModel(true);
            // ShowDialog returns a nullable bool, so both false and null lead to a null result.
            if (IoC.Get<IWindowManager>().ShowDialog(model) == true)
            {
                return model.SelectedItem;
            }
            return null;
        }

        /// <summary>
        /// 根据音频文件Id获取HMI一个音频文件
        /// </summary>
        /// <param name="audioFileId">音频文件Id</param>
        /// <returns>音频文件</returns>
        [Service("HMI.GetHMIAudioFileById")]
        public static AudioFileInfo GetHMIAudioFileById(Guid audioFileId)
        {
            var audioLibInfo = FsProjectService.CurrentProject.AudioLib;
            // A project without an audio library yields null here, and GetHMIAudioFilePathById
            // then returns an empty string.
            if (audioLibInfo == null)
            {
                return null;
            }
            return audioLibInfo.FileCollection.FirstOrDefault(t=>t.FileId==audioFileId);
        }

        /// <summary>
        /// 根据音频文件Id获取HMI音频的文件路径
        /// </summary>
        /// <param name="audioFileId">音频文件Id</param>
        /// <returns>音频路径</returns>
        [Service("HMI.GetHMIAudioFilePathById")]
        public static string GetHMIAudioFilePathById(Guid audioFileId)
        {
            var audio = GetHMIAudioFileById(audioFileId);
            if (audio == null)
            {
                return string.Empty;
            }
            // The stored FileName is turned into a full path through AudioPathHelper.
            return AudioPathHelper.GetAudioFilePath(audio.FileName);
        }

        public bool Exists(Guid id)
        {
            // An id counts as existing only if it matches the FileId of an entry in the current
            // library.
            return  GetHMIAudioFileById(id)!=null;
        }
    }
}
