/*
 * Holds the audio library: a list of AudioFileModel entries plus the last opened path. It is
 * loaded from an XML data contract file or a DTO, and it is written back into a DTO the caller
 * supplies. Load(FileName) reads the file through DataContractSerializerHelper and hands the DTO
 * to Load(AudioLibInfoDto), which converts every file entry with AudioFileModel.Load; Save does
 * the reverse through each entry's own Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.HMI;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示语音库模型。
    /// </summary>
    [Serializable]
    public class AudioLibModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取文件集合。
        /// </summary>
        public List<AudioFileModel> FileCollection { get; private set; }

        /// <summary>
        /// 获取或设置上一个打开的路径。
        /// </summary>
        public string LastPath { get; set; }
        #endregion
        #region 构造函数
        /// <summary>
        /// 默认构造函数。
        /// </summary>
        public AudioLibModel()
        {
            // Starts with an empty list, so a model built from a missing file or from a DTO
            // without files still has a usable collection.
            FileCollection = new List<AudioFileModel>();
        }

        #endregion

        #region 方法
        /// <summary>
        /// 加载语音库xml文件生成AudioLibModel。
        /// </summary>
        /// <param name="fileName">语音库模型文件名。</param>
        /// <returns>语音库模型实例。</returns>
        [NotNull]
        public static AudioLibModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }
            // A missing file is not an error: the caller gets an empty library with no LastPath.
            if (File.Exists(fileName))
            {
                return Load(DataContractSerializerHelper.LoadDto<AudioLibInfoDto>(fileName));
            }
            return new AudioLibModel();
        }

        /// <summary>
        /// 从数据传输对象加载模型实例。
        /// </summary>
        /// <param name="audioFileInfoDto">语音库数据传输对象实例。</param>
        /// <returns>加载以后的语音库模型对象实例。</returns>
        [NotNull]
        public static AudioLibModel Load([NotNull] AudioLibInfoDto audioFileInfoDto)
        {
            if (audioFileInfoDto == null)
            {
                throw new ArgumentNullException("audioFileInfoDto");
            }
            var instance = new AudioLibModel();
            instance.LoadCore(audioFileInfoDto);

            return instance;
        }

        private void LoadCore([NotNull] AudioLibInfoDto audioLibInfoDto)
        {
            if (audioLibInfoDto == null)
            {
                throw new ArgumentNullException("audioLibInfoDto");
            }
            // When the DTO has no file list, the empty list from the constructor is kept instead
            // of being set to null.
            if (audioLibInfoDto.FileCollection != null)
            {
                FileCollection =
                    audioLibInfoDto.FileCollection.Select(AudioFileModel.Load).ToList();
            }
            LastPath = audioLibInfoDto.LastPath;
        }

        /// <summary>
        /// 保存模型以后数据传输对象实例。
        /// </summary>
        public void Save([NotNull] AudioLibInfoDto audioLibInfoDto)
        {
            if (audioLibInfoDto == null)
            {
                throw new ArgumentNullException("audioLibInfoDto");
            }
            if (FileCollection != null)
            {
                // Each entry converts itself and places its path under AudioFileModel.RelativeDir
                // when it is not already there; the DTO's list is replaced, not merged.
                audioLibInfoDto.FileCollection = FileCollection.Select(t =>
                    {
                        return t.Save();
                    }).ToList();
            }
            audioLibInfoDto.LastPath = LastPath;
        }

        #endregion
    }
}
