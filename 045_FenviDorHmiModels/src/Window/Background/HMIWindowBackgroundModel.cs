/*
 * Holds a window's background settings and converts them to and from HMIWindowBackgroundDto. Load
 * builds a new model from a DTO field by field, turning DTO enum values into model enums with
 * FromDto, and Save writes them back with ToDto. Raw image bytes and their description matter only
 * for a File image source; a graph-library image is referred to by ImageId instead. Save writes
 * the bytes and description only in the File image case. GetPictureMetadata reads those bytes and
 * is allowed only for a File source.
 */
using System;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Window;
#pragma warning disable 0618
using FenviDor.HMI.Window;
#pragma warning restore 0618

namespace FenviDor.Hmi.Models.Window.Background
{
    /// <summary>
    /// 表示HMI窗口背景模型。
    /// </summary>
    [Serializable]
    public class HMIWindowBackgroundModel : ModelBaseModel, IHMIWindowBackgroundModel
    {
        #region Properties

        /// <summary>
        /// 背景填充方式。
        /// </summary>
        public BackgroundFillType BackgroundFillMode { get; set; }

        /// <summary>
        /// 背景颜色。
        /// </summary>
        public string BackgroundColor { get; set; }

        /// <summary>
        /// 多色渐变，或者双色渐变的前景颜色。
        /// </summary>
        public string ForegroundColor { get; set; }

        /// <summary>
        /// 存放纹理图片库中纹理的ID(文件名)。
        /// </summary>
        public string Texture { get; set; }

        /// <summary>
        /// 图片数据。
        /// </summary>
        public byte[] Image { get; set; }

        /// <summary>
        /// 引用的图片库中图形的ID。
        /// </summary>
        public Guid ImageId { get; set; }

        /// <summary>
        /// 图形状态ID。
        /// </summary>
        public int StatusId { get; set; }

        /// <summary>
        /// 图片来源类型。
        /// </summary>
        public ImageSourceType ImageSourceType { get; set; }

        /// <summary>
        /// 图像说明。
        /// </summary>
        public string ImageDescription { get; set; }

        /// <summary>
        /// 图像是否适应窗口大小。
        /// </summary>
        public bool IsAutoFit { get; set; }

        /// <summary>
        /// 渐变方向。
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get;
            set;
        }

        /// <summary>
        /// 渐变方式。
        /// </summary>
        public GradientType GradientMode
        {
            get;
            set;
        }

        /// <summary>
        /// 背景透明度(0~255)。
        /// </summary>
        public int Opacity { get; set; }

        #endregion


        #region Methods

        /// <summary>
        /// 载入数据传输对象到本模型。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">要载入的数据传输对象。</param>
        /// <exception cref="ArgumentNullException"><paramref name="hMIWindowBackgroundDto"/> 为空。</exception>
        [NotNull]
        public static HMIWindowBackgroundModel Load(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            if (hMIWindowBackgroundDto == null)
            {
                throw new ArgumentNullException("hMIWindowBackgroundDto");
            }

            // Load always returns a new instance rather than filling an existing model.
            HMIWindowBackgroundModel model = new HMIWindowBackgroundModel();
            model.LoadCore(hMIWindowBackgroundDto);
            return model;
        }

        /// <summary>
        /// 将数据传输对象内容载入到本模型。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">要载入的数据传输对象。</param>
        /// <exception cref="ArgumentNullException"><paramref name="hMIWindowBackgroundDto"/> 为空。</exception>
        private void LoadCore(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            if (hMIWindowBackgroundDto == null)
            {
                throw new ArgumentNullException("hMIWindowBackgroundDto");
            }

            // Enum-typed fields go through FromDto. Strings, the Guid, the bool and the ints are
            // assigned directly. The Image array is assigned by reference, so the model and the
            // DTO share the same byte array.
            BackgroundFillMode = hMIWindowBackgroundDto.BackgroundFillMode.FromDto();
            BackgroundColor = hMIWindowBackgroundDto.BackgroundColor;
            ForegroundColor = hMIWindowBackgroundDto.ForegroundColor;
            Texture = hMIWindowBackgroundDto.Texture;
            // Image and ImageDescription are loaded whatever the fill mode or source type, whereas
            // Save writes them only for a File image.
            Image = hMIWindowBackgroundDto.Image;
            ImageId = hMIWindowBackgroundDto.ImageId;
            ImageSourceType = hMIWindowBackgroundDto.ImageSourceType.FromDto();
            ImageDescription = hMIWindowBackgroundDto.ImageDescription;
            IsAutoFit = hMIWindowBackgroundDto.IsAutoFit;
            GradientOrientation = hMIWindowBackgroundDto.GradientOrientation.FromDto();
            GradientMode = hMIWindowBackgroundDto.GradientMode.FromDto();
            // Opacity is copied with no range check, so any int value passes through unchanged in
            // both Load and Save.
            Opacity = hMIWindowBackgroundDto.Opacity;
            // StatusId is copied as it is, in the same way that Save writes it back.
            StatusId = hMIWindowBackgroundDto.StatusId;
        }


        /// <summary>
        /// 将本模型数据存储到数据传输对象。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">要存储的数据传输对象。</param>
        /// <exception cref="ArgumentNullException"><paramref name="hMIWindowBackgroundDto"/> 为空。</exception>
        public void Save(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            if (hMIWindowBackgroundDto == null)
            {
                throw new ArgumentNullException("hMIWindowBackgroundDto");
            }

            // Each enum goes through ToDto, the reverse of the FromDto mapping used when loading.
            hMIWindowBackgroundDto.BackgroundFillMode = BackgroundFillMode.ToDto();
            hMIWindowBackgroundDto.BackgroundColor = BackgroundColor;
            hMIWindowBackgroundDto.ForegroundColor = ForegroundColor;
            hMIWindowBackgroundDto.Texture = Texture;

            // 文件图片类型时才保存图片内容和说明：图片库类型时，引用了图片ID
            if (BackgroundFillMode == BackgroundFillType.Image
                && ImageSourceType == ImageSourceType.File)
            {
                // In any other case the DTO's Image and ImageDescription are left as they were,
                // not cleared. For example, a model with a Color fill and leftover Image bytes
                // writes no bytes into a new DTO, which keeps its defaults.
                hMIWindowBackgroundDto.Image = Image;
                hMIWindowBackgroundDto.ImageDescription = ImageDescription;
            }

            // ImageId is written for every fill mode and source type, so it round-trips even when
            // no graph-library image is in use.
            hMIWindowBackgroundDto.ImageId = ImageId;
            hMIWindowBackgroundDto.ImageSourceType = ImageSourceType.ToDto();
            hMIWindowBackgroundDto.IsAutoFit = IsAutoFit;
            hMIWindowBackgroundDto.GradientOrientation = GradientOrientation.ToDto();
            hMIWindowBackgroundDto.GradientMode = GradientMode.ToDto();
            hMIWindowBackgroundDto.Opacity = Opacity;
            hMIWindowBackgroundDto.StatusId = StatusId;
        }


        /// <summary>
        /// 获取背景图片的元数据。
        /// </summary>
        [NotNull]
        public PictureMetadata GetPictureMetadata()
        {
            // Only a File source carries its picture in Image. For any other source the call
            // throws InvalidOperationException instead of building metadata.
            if (ImageSourceType != ImageSourceType.File)
            {
                throw new InvalidOperationException("图片来源不是文件。");
            }
            // The Image array is passed on as it is; this method does not check whether it is null
            // or empty.
            return new PictureMetadata(Image);
        }
        #endregion
    }
    
}
