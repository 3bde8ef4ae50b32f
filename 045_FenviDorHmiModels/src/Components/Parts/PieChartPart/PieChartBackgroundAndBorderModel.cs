/*
 * Holds a pie chart's background fill, image, gradient and border settings as a CSLA business
 * object that round-trips with PieChartBackgroundAndBorderDto. Each value is a registered CSLA
 * managed property read and written through GetProperty and SetProperty. The only constructor
 * copies all thirteen values from a dto, and SaveTo builds a new dto from the current values, so
 * both must list the same properties for a load followed by a save to lose nothing.
 * ImageSourceType is the one value converted on both paths, with FromDto on the way in and ToDto
 * on the way out.
 */
using System;
using System.Drawing;

using Csla;

using FenviDor.Components.Parts.PieChartPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Models.Common;
using Torvoto.Annotations;
using FenviDor.Hmi.Window;

namespace FenviDor.Hmi.Models.Components.Parts.PieChartPart
{
    /// <summary>
    /// Deriving from ReversableBusinessBase gives the CSLA editable-object behaviour, and the
    /// interface exposes the same values to code that does not depend on CSLA.
    /// </summary>
    public class PieChartBackgroundAndBorderModel : ReversableBusinessBase<PieChartBackgroundAndBorderModel>, IPieChartBackgroundAndBorderModel
    {
        /// <summary>
        /// Each static PropertyInfo registers its property with CSLA's field manager, and the
        /// lambda ties the registration to the property name; GetProperty and SetProperty must be
        /// given the matching PropertyInfo.
        /// </summary>
        public static readonly PropertyInfo<BackgroundFillType> BackgroundFillModeProperty = RegisterProperty<BackgroundFillType>(c => c.BackgroundFillMode);
        /// <summary>
        /// タイトル背景塗りつぶしタイプ
        /// </summary>
        public BackgroundFillType BackgroundFillMode {
            get { return GetProperty(BackgroundFillModeProperty); }
            set
            {
                // SetProperty stores the value through CSLA, which runs the object's rules and
                // raises change notification unless property checks are bypassed.
                SetProperty(BackgroundFillModeProperty, value);
            }
        }
        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);
        /// <summary>
        /// タイトル背景_色
        /// </summary>
        public string BackgroundColor {
            get { return GetProperty(BackgroundColorProperty); }
            set
            {
                SetProperty(BackgroundColorProperty, value);
            }
        }
        public static readonly PropertyInfo<string> TextureProperty = RegisterProperty<string>(c => c.Texture);
        /// <summary>
        /// タイトル背景_テクスチャー
        /// </summary>
        public string Texture {
            get { return GetProperty(TextureProperty); }
            set
            {
                SetProperty(TextureProperty, value);
            }
        }
        /// <summary>
        /// Raw image bytes are kept as a byte array reference, so the constructor and SaveTo share
        /// the array with the dto rather than cloning it.
        /// </summary>
        public static readonly PropertyInfo<byte[]> ImageProperty = RegisterProperty<byte[]>(c => c.Image);
        /// <summary>
        /// タイトル背景_イメージ
        /// </summary>
        public byte[] Image {
            get { return GetProperty(ImageProperty); }
            set
            {
                SetProperty(ImageProperty, value);
            }
        }
        public static readonly PropertyInfo<ImageSourceType> ImageSourceTypeProperty = RegisterProperty<ImageSourceType>(c => c.ImageSourceType);
        /// <summary>
        /// タイトル背景_画像種別
        /// </summary>
        public ImageSourceType ImageSourceType {
            get { return GetProperty(ImageSourceTypeProperty); }
            set
            {
                SetProperty(ImageSourceTypeProperty, value);
            }
        }
        /// <summary>
        /// The registered default of -1 is the value returned before anything is set; the dto
        /// constructor always overwrites it.
        /// </summary>
        public static readonly PropertyInfo<int> StatusIdProperty = RegisterProperty<int>(c => c.StatusId, "StatusId", -1);
        /// <summary>
        /// タイトル背景_ステータスID
        /// </summary>
        public int StatusId {
            get { return GetProperty(StatusIdProperty); }
            set
            {
                SetProperty(StatusIdProperty, value);
            }
        }
        public static readonly PropertyInfo<string> ForegroundColorProperty = RegisterProperty<string>(c => c.ForegroundColor);
        /// <summary>
        /// タイトル背景_背景色
        /// </summary>
        public string ForegroundColor {
            get { return GetProperty(ForegroundColorProperty); }
            set
            {
                SetProperty(ForegroundColorProperty, value);
            }
        }
        public static readonly PropertyInfo<string> ImageDescriptionProperty = RegisterProperty<string>(c => c.ImageDescription);
        /// <summary>
        /// タイトル背景_イメージ説明
        /// </summary>
        public string ImageDescription {
            get { return GetProperty(ImageDescriptionProperty); }
            set
            {
                SetProperty(ImageDescriptionProperty, value);
            }
        }
        public static readonly PropertyInfo<Guid> ImageIdProperty = RegisterProperty<Guid>(c => c.ImageId);
        /// <summary>
        /// タイトル背景_イメージID
        /// </summary>
        public Guid ImageId {
            get { return GetProperty(ImageIdProperty); }
            set
            {
                SetProperty(ImageIdProperty, value);
            }
        }
        public static readonly PropertyInfo<GradientOrientationType> GradientOrientationProperty = RegisterProperty<GradientOrientationType>(c => c.GradientOrientation);
        /// <summary>
        /// タイトル背景_グラデーション方向
        /// </summary>
        public GradientOrientationType GradientOrientation {
            get { return GetProperty(GradientOrientationProperty); }
            set
            {
                SetProperty(GradientOrientationProperty, value);
            }
        }
        public static readonly PropertyInfo<string> BorderColorProperty = RegisterProperty<string>(c => c.BorderColor);
        /// <summary>
        /// 外縁_色
        /// </summary>
        public string BorderColor {
            get { return GetProperty(BorderColorProperty); }
            set
            {
                SetProperty(BorderColorProperty, value);
            }
        }
        /// <summary>
        /// Plain integer with no range check here, so any value the dto carries, including zero or
        /// negative, is accepted.
        /// </summary>
        public static readonly PropertyInfo<int> BorderThicknessProperty = RegisterProperty<int>(c => c.BorderThickness);
        /// <summary>
        /// 外縁_太さ
        /// </summary>
        public int BorderThickness {
            get { return GetProperty(BorderThicknessProperty); }
            set
            {
                SetProperty(BorderThicknessProperty, value);
            }
        }
        public static readonly PropertyInfo<GradientType> GradientModeProperty = RegisterProperty<GradientType>(c => c.GradientMode);
        /// <summary>
        /// グラデーション色
        /// </summary>
        public GradientType GradientMode {
            get { return GetProperty(GradientModeProperty); }
            set
            {
                SetProperty(GradientModeProperty, value);
            }
        }

        public PieChartBackgroundAndBorderModel([NotNull] PieChartBackgroundAndBorderDto dto)
        {
            // Rejects a null dto up front, because every following line reads from it.
            if (dto == null) throw new ArgumentNullException("dto");

            // BypassPropertyChecks lets CSLA load these values without authorization and
            // business-rule checks while the object is being built from stored data.
            using (BypassPropertyChecks)
            {
                BackgroundFillMode = dto.BackgroundFillMode;
                BackgroundColor = dto.BackgroundColor;
                Texture = dto.Texture;
                Image = dto.Image;
                // The dto holds its own image source type, which FromDto maps to the model's
                // ImageSourceType; SaveTo applies the reverse mapping with ToDto.
                ImageSourceType = dto.ImageSourceType.FromDto();
                StatusId = dto.StatusId;
                ForegroundColor = dto.ForegroundColor;
                ImageDescription = dto.ImageDescription;
                ImageId = dto.ImageId;
                GradientOrientation = dto.GradientOrientation;
                BorderColor = dto.BorderColor;
                BorderThickness = dto.BorderThickness;
                GradientMode = dto.GradientMode;    
            }
        }
        [NotNull]
        public PieChartBackgroundAndBorderDto SaveTo()
        {
            // A new dto is returned on every call, so changing it does not affect this model,
            // though reference values such as Image are shared.
            return new PieChartBackgroundAndBorderDto()
            {
                BackgroundFillMode = BackgroundFillMode,
                BackgroundColor = BackgroundColor,
                Texture = Texture,
                Image = Image,
                ImageSourceType = ImageSourceType.ToDto(),
                StatusId = StatusId,
                ForegroundColor = ForegroundColor,
                ImageDescription = ImageDescription,
                ImageId = ImageId,
                GradientOrientation = GradientOrientation,
                BorderColor = BorderColor,
                BorderThickness = BorderThickness,
                GradientMode = GradientMode
            };
        }
    }
}
