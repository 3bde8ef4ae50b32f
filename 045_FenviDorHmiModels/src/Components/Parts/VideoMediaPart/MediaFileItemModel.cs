/*
 * Describes one imported media file (its name, size, video dimensions, duration and original path)
 * and copies those six values one to one between the model and its transfer object. Load checks
 * the DTO for null and fills a new instance through LoadCore. Save overwrites the same six fields
 * on a given DTO.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Parts.VideoMediaPart;

namespace FenviDor.Hmi.Models.Components.Parts.VideoMediaPart
{
    /// <summary>
    ///     导入媒体文件对象
    /// </summary>
    [Serializable]
    public class MediaFileItemModel : ModelBaseModel
    {
        #region 属性

        /// <summary>
        ///     文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        ///     文件大小
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        ///     视频宽度
        /// </summary>
        public int VideoWidth { get; set; }

        /// <summary>
        ///     视频高度
        /// </summary>
        public int VideoHeight { get; set; }

        /// <summary>
        ///     多媒体时长
        /// </summary>
        public TimeSpan MediaLength { get; set; }

        /// <summary>
        ///     原始文件路径
        /// </summary>
        public string OriginalFilePath { get; set; }

        #endregion

        #region 加载保存

        /// <summary>
        ///     创建新的实例
        /// </summary>
        public MediaFileItemModel()
        {
        }

        /// <summary>
        ///     将传输对象加载到当前实例中
        /// </summary>
        /// <param name="mediaFileItemDto">Dto实例</param>
        private void LoadCore(MediaFileItemDto mediaFileItemDto)
        {
            // Every field is copied as is, with no range checks: a negative size, a zero width or
            // height, or a null file name passes through unchanged. LoadCore does not check its
            // argument, which Load has already validated.
            FileName = mediaFileItemDto.FileName;
            FileSize = mediaFileItemDto.FileSize;
            VideoWidth=mediaFileItemDto.VideoWidth;
            VideoHeight=mediaFileItemDto.VideoHeight;
            MediaLength =mediaFileItemDto.MediaLength;
            OriginalFilePath=mediaFileItemDto.OriginalFilePath;
        }

        /// <summary>
        /// 将当前实例的属性途盖到传输对象中
        /// </summary>
        /// <param name="mediaFileItemDto">Dto实例</param>
        /// <exception cref="ArgumentNullException">mediaFileItemDto is null.</exception>
        public void Save(MediaFileItemDto mediaFileItemDto)
        {
            if (mediaFileItemDto == null)
            {
                throw new ArgumentNullException(nameof(mediaFileItemDto));
            }

            // Unlike the models with nested parts, nothing here is conditional: each DTO field is
            // overwritten, even with null strings. For example, a model with FileSize 1048576 and
            // VideoWidth 1920 leaves exactly those numbers in the DTO, whatever it held before.
            mediaFileItemDto.FileName = FileName;
            mediaFileItemDto.FileSize = FileSize;
            mediaFileItemDto.VideoWidth = VideoWidth;
            mediaFileItemDto.VideoHeight = VideoHeight;
            mediaFileItemDto.MediaLength = MediaLength;
            mediaFileItemDto.OriginalFilePath = OriginalFilePath;
        }

        /// <summary>
        ///     从传输对象创建一个新的Model对象
        /// </summary>
        /// <param name="mediaFileItemDto">The media file data transmission.</param>
        /// <returns>A new Model object.</returns>
        /// <exception cref="ArgumentNullException">mediaFileItemDto is null.</exception>
        [NotNull]
        public static MediaFileItemModel Load(MediaFileItemDto mediaFileItemDto)
        {
            if (mediaFileItemDto == null)
            {
                throw new ArgumentNullException(nameof(mediaFileItemDto));
            }
            // A null DTO never reaches this point. The new instance starts with default values,
            // and LoadCore then replaces every one of them.
            var model = new MediaFileItemModel();
            model.LoadCore(mediaFileItemDto);
            return model;
        }

        #endregion
    }
}
