/*
 * Holds the background fill and border settings of a pie chart sector as a model with registered
 * properties, and converts them to and from PieChartBackgroundAndBorderDto. CreateAsChild and
 * FetchAsChild go through the data portal. The portal runs Child_Create to apply default colors,
 * or Child_Fetch to copy every property from a DTO. Save writes the same thirteen properties back,
 * so the two mappings must be kept in step when a property is added. The image comes either from a
 * file, whose bytes are stored in Image, or from the graphic library, where ImageId and StatusId
 * refer to it. ImageSourceType records which of the two was chosen last.
 */
using System;
using Csla;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.PieChartPart;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Graphic;
using FenviDor.Model;

namespace FenviDor.Components.Parts.PieChartPart
{
    /// <summary>
    /// 扇形区域背景信息及边框信息聚合根对象，表示扇形区域背景信息及边框信息业务逻辑。
    /// </summary>
    [Serializable]
    public class PieChartBackgroundAndBorderInfo : XmlModelBase<PieChartBackgroundAndBorderInfo>, IPieChartBackgroundAndBorderModel
    {
        /// <summary>
        /// 获取或设置背景类型。
        /// </summary>
        /// <value>
        /// The background fill mode.
        /// </value>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType> BackgroundFillModeProperty =
            RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType>(c => c.BackgroundFillMode);

        /// <summary>
        /// 背景类型。 
        /// </summary>
        public FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType BackgroundFillMode
        {
            get
            {
                // The value is read from the base class's field manager through this PropertyInfo,
                // not from a private field; every property below follows the same pattern.
                return GetProperty(BackgroundFillModeProperty);
            }
            set
            {
                // SetProperty goes through the base class, which can check rules and raise change
                // notification. Inside a BypassPropertyChecks block those checks are skipped.
                SetProperty(BackgroundFillModeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置背景色。
        /// </summary>
        /// <value>
        /// The color of the background.
        /// </value>
        public static readonly PropertyInfo<string> BackgroundColorProperty =
            RegisterProperty<string>(c => c.BackgroundColor);

        /// <summary>
        /// 背景色。
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return GetProperty(BackgroundColorProperty);
            }
            set
            {
                SetProperty(BackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置纹理资源。
        /// </summary>
        /// <value>
        /// The texture.
        /// </value>
        public static readonly PropertyInfo<string> TextureProperty =
            RegisterProperty<string>(c => c.Texture);

        /// <summary>
        /// 纹理资源。
        /// </summary>
        public string Texture
        {
            get
            {
                return GetProperty(TextureProperty);
            }
            set
            {
                SetProperty(TextureProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置图像。
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public static readonly PropertyInfo<byte[]> ImageProperty =
            RegisterProperty<byte[]>(c => c.Image);

        /// <summary>
        /// 图像资源。
        /// </summary>
        public byte[] Image
        {
            get
            {
                // Raw image bytes. They are set by SetImageFromFile or copied from the DTO, and
                // left as they were when a library graphic is chosen.
                return GetProperty(ImageProperty);
            }
            set
            {
                SetProperty(ImageProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置背景图片来源类型。
        /// </summary>
        /// <value>
        /// The type of the image source.
        /// </value>
        public static readonly PropertyInfo<ImageSourceType> ImageSourceTypeProperty =
            RegisterProperty<ImageSourceType>(c => c.ImageSourceType);

        /// <summary>
        /// 图像来源类型。
        /// </summary>
        public ImageSourceType ImageSourceType
        {
            get
            {
                // Tells whether Image (File) or ImageId with StatusId (GraphLib) is current. Both
                // SetImage methods update it.
                return GetProperty(ImageSourceTypeProperty);
            }
            set
            {
                SetProperty(ImageSourceTypeProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置背景图形状态ID,默认为-1(待区分状态)。
        /// </summary>
        /// <value>
        /// The state id.
        /// </value>
        public static readonly PropertyInfo<int> StatusIdProperty =
            RegisterProperty(c => c.StatusId, "StatusId", -1);

        /// <summary>
        /// 图形库中的状态编号。
        /// </summary>
        public int StatusId
        {
            get
            {
                // Returns -1 until a value is set, because the property was registered with -1 as
                // its default. Child_Create does not set it.
                return GetProperty(StatusIdProperty);
            }
            set
            {
                SetProperty(StatusIdProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置前景色。
        /// </summary>
        /// <value>
        /// The color of the foreground.
        /// </value>
        public static readonly PropertyInfo<string> ForegroundColorProperty =
            RegisterProperty<string>(c => c.ForegroundColor);

        /// <summary>
        /// 前景色。
        /// </summary>
        public string ForegroundColor
        {
            get
            {
                return GetProperty(ForegroundColorProperty);
            }
            set
            {
                SetProperty(ForegroundColorProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置图形描述。
        /// </summary>
        /// <value>
        /// The image description.
        /// </value>
        public static readonly PropertyInfo<string> ImageDescriptionProperty =
            RegisterProperty<string>(c => c.ImageDescription);

        /// <summary>
        /// 图形描述。
        /// </summary>
        public string ImageDescription
        {
            get
            {
                return GetProperty(ImageDescriptionProperty);
            }
            set
            {
                SetProperty(ImageDescriptionProperty, value);
            }
        }

        /// <summary>
        /// 获取或设置图形在图形库中唯一标识。
        /// </summary>
        /// <value>
        /// The image id.
        /// </value>
        public static readonly PropertyInfo<Guid> ImageIdProperty =
            RegisterProperty<Guid>(c => c.ImageId);

        /// <summary>
        /// 图形编号。
        /// </summary>
        public Guid ImageId
        {
            get
            {
                // Identifies the library graphic. SetImageFromFile does not touch it, so it can
                // still hold an earlier library id while ImageSourceType says File.
                return GetProperty(ImageIdProperty);
            }
            set
            {
                SetProperty(ImageIdProperty, value);
            }
        }

        /// <summary>
        /// 渐变走向。
        /// </summary>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType> GradientOrientationProperty =
            RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType>(c => c.GradientOrientation);

        /// <summary>
        /// 渐变走向
        /// </summary>
        public FenviDor.GraphicsDesigner.Presentation.Media.GradientOrientationType GradientOrientation
        {
            get
            {
                return GetProperty(GradientOrientationProperty);
            }
            set
            {
                SetProperty(GradientOrientationProperty, value);
            }
        }

        /// <summary>
        /// 边框色。
        /// </summary>
        public static readonly PropertyInfo<string> BorderColorProperty =
            RegisterProperty<string>(c => c.BorderColor);

        /// <summary>
        /// 边框色
        /// </summary>
        public string BorderColor
        {
            get
            {
                return GetProperty(BorderColorProperty);
            }
            set
            {
                SetProperty(BorderColorProperty, value);
            }
        }

        /// <summary>
        /// 边框线宽。
        /// </summary>
        public static readonly PropertyInfo<int> BorderThicknessProperty =
            RegisterProperty<int>(c => c.BorderThickness);

        /// <summary>
        /// 边框线宽
        /// </summary>
        public int BorderThickness
        {
            get
            {
                // Starts at 0 on a new object: it has no registered default, and Child_Create does
                // not set it.
                return GetProperty(BorderThicknessProperty);
            }
            set
            {
                SetProperty(BorderThicknessProperty, value);
            }
        }

        /// <summary>
        /// 渐变方向。
        /// </summary>
        public static readonly PropertyInfo<FenviDor.GraphicsDesigner.Presentation.Media.GradientType> GradientModeProperty =
            RegisterProperty<FenviDor.GraphicsDesigner.Presentation.Media.GradientType>(c => c.GradientMode);

        /// <summary>
        /// 渐变方向
        /// </summary>
        public FenviDor.GraphicsDesigner.Presentation.Media.GradientType GradientMode
        {
            get
            {
                return GetProperty(GradientModeProperty);
            }
            set
            {
                SetProperty(GradientModeProperty, value);
            }
        }

        /// <summary>
        /// 创建扇形区域背景信息及边框信息实仓库对象。
        /// </summary>
        /// <returns>扇形区域背景信息及边框信息实仓库对象。</returns>
        public static PieChartBackgroundAndBorderInfo CreateAsChild()
        {
            // The data portal builds the object and calls Child_Create, so the returned object
            // already has the default fill mode and colors.
            var pieChartBackgroundAndBorderInfo = DataPortal.CreateChild<PieChartBackgroundAndBorderInfo>();

            return pieChartBackgroundAndBorderInfo;
        }

        public static PieChartBackgroundAndBorderInfo FetchAsChild(PieChartBackgroundAndBorderDto pieChartBackgroundAndBorderDto)
        {
            // The data portal passes the DTO on to the private Child_Fetch overload whose
            // parameter type matches it.
            var pieChartBackgroundAndBorderInfo = DataPortal.FetchChild<PieChartBackgroundAndBorderInfo>(pieChartBackgroundAndBorderDto);

            return pieChartBackgroundAndBorderInfo;
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks skips the setters' rule checks and change notifications while
            // the defaults are written.
            using (BypassPropertyChecks)
            {
                // Defaults are a solid fill, a white background, and black foreground and border.
                // All other properties keep their registered defaults, e.g. StatusId -1 and
                // BorderThickness 0.
                BackgroundFillMode = FenviDor.GraphicsDesigner.Presentation.Media.BackgroundFillType.SolidColor;
                BackgroundColor = "#ffffff";
                ForegroundColor = "#000000";
                BorderColor = "#000000";
            }
            // The base step runs after the defaults are set, so whatever it does sees these
            // values.
            base.Child_Create();
        }

        /// <summary>
        /// 获取子实体详细内容信息。
        /// </summary>
        /// <param name="pieChartBackgroundAndBorderDto"></param>
        private void Child_Fetch(PieChartBackgroundAndBorderDto pieChartBackgroundAndBorderDto)
        {
            // Fetch requires a DTO, unlike Save, which silently ignores a null one.
            if (pieChartBackgroundAndBorderDto == null)
            {
                throw new ArgumentNullException("pieChartBackgroundAndBorderDto");
            }

            using (BypassPropertyChecks)
            {
                BackgroundFillMode = pieChartBackgroundAndBorderDto.BackgroundFillMode;
                BackgroundColor = pieChartBackgroundAndBorderDto.BackgroundColor;
                Texture = pieChartBackgroundAndBorderDto.Texture;
                Image = pieChartBackgroundAndBorderDto.Image;
                // ImageSourceType is the only property converted on the way in. FromDto maps the
                // DTO's form to the model enum, and ToDto in Save maps it back.
                ImageSourceType = pieChartBackgroundAndBorderDto.ImageSourceType.FromDto();
                StatusId = pieChartBackgroundAndBorderDto.StatusId;
                ForegroundColor = pieChartBackgroundAndBorderDto.ForegroundColor;
                ImageDescription = pieChartBackgroundAndBorderDto.ImageDescription;
                ImageId = pieChartBackgroundAndBorderDto.ImageId;
                GradientOrientation = pieChartBackgroundAndBorderDto.GradientOrientation;
                BorderColor = pieChartBackgroundAndBorderDto.BorderColor;
                BorderThickness = pieChartBackgroundAndBorderDto.BorderThickness;
                GradientMode = pieChartBackgroundAndBorderDto.GradientMode;
            }
        }

        /// <summary>
        ///  保存扇形区域背景信息及边框信息至Dto
        /// </summary>
        /// <param name="pieChartBackgroundAndBorderDto">扇形区域背景信息及边框信息Dto。</param>
        public void Save(PieChartBackgroundAndBorderDto pieChartBackgroundAndBorderDto)
        {
            // A null DTO makes Save do nothing, without raising an error.
            if (pieChartBackgroundAndBorderDto != null)
            {
                // Writes the same thirteen properties that Child_Fetch reads, in the same order. A
                // saved DTO therefore fetches back to the same values, as far as FromDto and ToDto
                // agree.
                pieChartBackgroundAndBorderDto.BackgroundFillMode = BackgroundFillMode;
                pieChartBackgroundAndBorderDto.BackgroundColor = BackgroundColor;
                pieChartBackgroundAndBorderDto.Texture = Texture;
                pieChartBackgroundAndBorderDto.Image = Image;
                pieChartBackgroundAndBorderDto.ImageSourceType = ImageSourceType.ToDto();
                pieChartBackgroundAndBorderDto.StatusId = StatusId;
                pieChartBackgroundAndBorderDto.ForegroundColor = ForegroundColor;
                pieChartBackgroundAndBorderDto.ImageDescription = ImageDescription;
                pieChartBackgroundAndBorderDto.ImageId = ImageId;
                pieChartBackgroundAndBorderDto.GradientOrientation = GradientOrientation;
                pieChartBackgroundAndBorderDto.BorderColor = BorderColor;
                pieChartBackgroundAndBorderDto.BorderThickness = BorderThickness;
                pieChartBackgroundAndBorderDto.GradientMode = GradientMode;
            }
        }

        /// <summary>
        /// 设置扇形区域背景信息及边框信息图片为指定文件。
        /// </summary>
        /// <param name="fileName">指定文件名。</param>
        public void SetImageFromFile(string fileName)
        {
            // File.OpenRead throws if the file is missing or cannot be opened, before any property
            // has changed.
            using (var stream = System.IO.File.OpenRead(fileName))
            {
                // The buffer is sized from the stream length: a 2048-byte file gives a 2048-byte
                // array, which Read is asked to fill from offset 0.
                var buffer = new byte[stream.Length];

                stream.Read(buffer, 0, buffer.Length);

                // These three assignments use the normal setters, unlike Child_Fetch, so the usual
                // rule checks and change notifications run for each property.
                Image = buffer;

                ImageSourceType = ImageSourceType.File;

                // FileInfo.Name drops the directory, so a path ending in \images\logo.png is
                // described as logo.png.
                ImageDescription = new System.IO.FileInfo(fileName).Name;

                // ImageId itself is not set here. This call asks the base class to check rules and
                // raise change notification for ImageIdProperty as well.
                CheckRulesAndNotifyChanged(ImageIdProperty);
            }
        }

        /// <summary>
        /// 设置扇形区域背景信息及边框信息图片为图形库中的图片。
        /// </summary>
        /// <param name="statusVectorGraphic">标识图形实体接口对象。</param>
        public void SetImageFromGraphLib(IStatusVectorGraphic statusVectorGraphic)
        {
            // The parent graphic is applied first, which sets ImageId, the source type and the
            // description. The graphic's Index is then stored as StatusId. A null argument fails
            // when Parent is accessed.
            SetImageFromGraphLib(statusVectorGraphic.Parent);
            StatusId = statusVectorGraphic.Index;
        }
        /// <summary>
        /// 设置扇形区域背景信息及边框信息图片为图形库中的图片。
        /// </summary>
        /// <param name="graph">封装了GeometryGraphic,PathGraph,FontGraph,PictureGraph等图形实体的接口对象。</param>
        private void SetImageFromGraphLib(IVectorGraphic graph)
        {
            // Only the library reference, source type and description change here. Image bytes and
            // StatusId keep their previous values, which is why the public overload sets StatusId
            // afterwards.
            ImageId = graph.Id;
            ImageSourceType = ImageSourceType.GraphLib;
            ImageDescription = graph.Name;
        }
    }
}
