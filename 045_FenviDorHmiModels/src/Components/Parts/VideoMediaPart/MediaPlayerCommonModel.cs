/*
 * Holds where a media player gets its files (an imported list, a scanned directory and a source
 * string) and copies these settings to and from their transfer object. Load validates the DTO and
 * fills a new instance through LoadCore, which builds the file list by calling
 * MediaFileItemModel.Load on each DTO entry. Save does the reverse with MediaFileItemModel.Save.
 * The two boolean choices are stored side by side, and nothing here makes them exclusive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    /// <summary>
    ///     媒体播放逻辑
    /// </summary>
    [Serializable]
    public class MediaPlayerCommonModel : ModelBaseModel
    {
        #region 属性

        /// <summary>
        ///     使用组态界面导入的媒体文件列表
        /// </summary>
        public bool UseImportedMediaFiles { get; set; }

        /// <summary>
        ///     自动扫描目录
        /// </summary>
        public bool UseDirectoryAutoDiscovery { get; set; }

        /// <summary>
        ///     导入的媒体文件列表
        /// </summary>
        public List<MediaFileItemModel> MediaFiles { get; set; }

        /// <summary>
        ///     媒体URI
        /// </summary>
        public string MediaFileSource { get; set; }

        /// <summary>
        ///     扫描自动目录
        /// </summary>
        public string AutoDiscoveryDirectory { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public MediaPlayerCommonModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="mediaPlayerCommonInfoDto">Dto实例</param>
        private void LoadCore(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            // LoadCore relies on Load for the null check of its argument.
            UseImportedMediaFiles = mediaPlayerCommonInfoDto.UseImportedMediaFiles;
            UseDirectoryAutoDiscovery = mediaPlayerCommonInfoDto.UseDirectoryAutoDiscovery;
            // A null DTO list leaves MediaFiles null, while an empty list gives an empty model
            // list, so the two cases stay distinct. Order is kept: DTO entries A, B, C become
            // models A, B, C. A null entry inside the list makes MediaFileItemModel.Load throw
            // ArgumentNullException.
            if (mediaPlayerCommonInfoDto.MediaFiles != null)
            {
                MediaFiles =
                    mediaPlayerCommonInfoDto.MediaFiles.Select(MediaFileItemModel.Load)
                        .ToList();
            }
            MediaFileSource = mediaPlayerCommonInfoDto.MediaFileSource;
            AutoDiscoveryDirectory = mediaPlayerCommonInfoDto.AutoDiscoveryDirectory;
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="mediaPlayerCommonInfoDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">mediaPlayerCommonInfoDto is null.</exception>
        public void Save(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            if (mediaPlayerCommonInfoDto == null)
            {
                throw new ArgumentNullException(nameof(mediaPlayerCommonInfoDto));
            }

            mediaPlayerCommonInfoDto.UseImportedMediaFiles = UseImportedMediaFiles;
            mediaPlayerCommonInfoDto.UseDirectoryAutoDiscovery = UseDirectoryAutoDiscovery;
            // Unlike the single nested objects elsewhere, the list is replaced rather than merged.
            // Every item gets a fresh MediaFileItemDto, and the DTO's previous list object is
            // dropped. A null MediaFiles leaves the DTO's list as it was. A null element inside
            // MediaFiles throws NullReferenceException at t.Save.
            if (MediaFiles != null)
            {
                mediaPlayerCommonInfoDto.MediaFiles =
                    MediaFiles.Select(t =>
                    {
                        var info = new MediaFileItemDto();
                        t.Save(info);
                        return info;
                    }).ToList();
            }
            // Both strings are written unconditionally, so a null source or directory overwrites
            // any previous value.
            mediaPlayerCommonInfoDto.MediaFileSource = MediaFileSource;
            mediaPlayerCommonInfoDto.AutoDiscoveryDirectory = AutoDiscoveryDirectory;
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="mediaPlayerCommonInfoDto">The media player common information data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">mediaPlayerCommonInfoDto is null.</exception>
        [NotNull]
        public static MediaPlayerCommonModel Load(MediaPlayerCommonInfoDto mediaPlayerCommonInfoDto)
        {
            if (mediaPlayerCommonInfoDto == null)
            {
                throw new ArgumentNullException(nameof(mediaPlayerCommonInfoDto));
            }
            var model = new MediaPlayerCommonModel();
            model.LoadCore(mediaPlayerCommonInfoDto);
            return model;
        }

        #endregion
    }
}
