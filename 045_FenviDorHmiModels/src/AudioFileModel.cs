using System;
using System.IO;
using Torvoto.Annotations;
using FenviDor.HMI;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 表示语音文件模型。
    /// </summary>
    [Serializable]
    public class AudioFileModel : ModelBaseModel
    {
        #region 属性
        /// <summary>
        /// 获取或设置文件ID。
        /// </summary>
        public Guid FileId { get; set; }

        /// <summary>
        /// 表示在HMI工程中保存语音文件的相对目录。
        /// </summary>
        public const string RelativeDir = @"HMI\Lib\Audio\";

        /// <summary>
        /// 获取或设置文件名字。
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 获取或设置文件相对路径，例如HMI\Lib\Audio\Audio001.wav。
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 获取或设置文件被引用次数。
        /// </summary>
        public int RefCount { get; set; }

        /// <summary>
        /// 获取或设置文件大小，单位Byte。
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        /// 获取或设置文件持续时间。单位为秒。
        /// </summary>
        public double Duration { get; set; }
        #endregion
        #region 方法

        /// <summary>
        /// 从数据传输对象加载模型实例。
        /// </summary>
        /// <param name="audioFileInfoDto">语音文件数据传输对象实例。</param>
        /// <returns>加载以后的语音文件模型对象实例。</returns>
        [NotNull]
        public static AudioFileModel Load([NotNull] AudioFileInfoDto audioFileInfoDto)
        {
            if (audioFileInfoDto == null)
            {
                throw new ArgumentNullException("audioFileInfoDto");
            }
            var instance = new AudioFileModel();
            instance.LoadCore(audioFileInfoDto);

            return instance;
        }

        private void LoadCore([NotNull] AudioFileInfoDto audioFileInfoDto)
        {
            if (audioFileInfoDto == null)
            {
                throw new ArgumentNullException("audioFileInfoDto");
            }
            // RefCount is not read from the DTO, so every loaded file starts with a count of zero.
            FileId = audioFileInfoDto.FileId;
            Name = audioFileInfoDto.Name;
            // A stored name that already starts with the library folder is kept as is. Any other
            // path is reduced to its bare file name and placed under RelativeDir, so "D:\x\a.wav"
            // becomes "HMI\Lib\Audio\a.wav". The StartsWith check is case-sensitive.
            FileName = audioFileInfoDto.FileName.StartsWith(RelativeDir)
                           ? audioFileInfoDto.FileName
                           : Path.Combine(RelativeDir, Path.GetFileName(audioFileInfoDto.FileName));
            FileSize = audioFileInfoDto.FileSize;
            Duration = audioFileInfoDto.Duration;
        }

        /// <summary>
        /// 保存模型以后数据传输对象实例。
        /// </summary>
        /// <returns>保存以后的语音文件数据传输对象实例。</returns>
        [NotNull]
        public AudioFileInfoDto Save()
        {
            // A FileName already under RelativeDir is saved as it is, subfolders included; any
            // other is rebuilt as RelativeDir plus the bare file name. RefCount is not written.
            return new AudioFileInfoDto
                       {
                           FileId = FileId,
                           Name = Name,
                           FileName = FileName != null && FileName.StartsWith(RelativeDir)
                                          ? FileName
                                          : Path.Combine(RelativeDir, Path.GetFileName(FileName)),
                           FileSize = FileSize,
                           Duration = Duration
                       };
        }
        #endregion
    }
}
