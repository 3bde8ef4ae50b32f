/*
 * Holds the background settings of an HMI window as a CSLA child business object: fill mode,
 * colours, texture, gradient, opacity, auto-fit, and an image that comes either as raw file bytes
 * or as a graphics-library reference (Id plus status index). Instances are built through
 * CreateAsChild, which fills in defaults, or through FetchAsChild from a DTO, and Save copies them
 * back to a DTO. Changes to the fill mode, the image source or the image bytes re-run ImageIdRule.
 * That rule validates the image choice only while the object is referenced by a project, and it
 * parks or restores ImageDescription through OldImageDescribe. Picture metadata is built lazily
 * from the bytes, cached in a non-serialized field, and kept current by a rule on Image.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ICSharpCode.Core;

using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Window;
using FenviDor.Model;
using FenviDor.Reference;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;

#endregion

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// 窗口背景。
    /// </summary>
    [Serializable]
    public class HMIWindowBackground :
        XmlModelBase<HMIWindowBackground>,
        IHMIWindowBackgroundModel
    {
        /// <summary>
        /// 记录保存之前的图片说明，以防止在父节点修改后，图片节点的图片说明丢失
        /// </summary>
        public String OldImageDescribe = string.Empty;
        /// <summary>
        /// 背景填充模式。
        /// </summary>
        public static readonly PropertyInfo<BackgroundFillType> BackgroundFillModeProperty =
            RegisterProperty<BackgroundFillType>(c => c.BackgroundFillMode);

        /// <summary>
        /// 背景颜色。
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundColorProperty =
            RegisterProperty<string>(c => c.BackgroundColor);

        /// <summary>
        /// 前景颜色。
        /// </summary>
        public static readonly PropertyInfo<string> ForegroundColorProperty =
            RegisterProperty<string>(c => c.ForegroundColor);

        /// <summary>
        /// 纹理。
        /// </summary>
        public static readonly PropertyInfo<string> TextureProperty =
            RegisterProperty<string>(c => c.Texture);

        /// <summary>
        /// 背景图片。
        /// </summary>
        public static readonly PropertyInfo<byte[]> ImageProperty =
            RegisterProperty<byte[]>(c => c.Image);

        /// <summary>
        /// 图形库的Id。
        /// </summary>
        public static readonly PropertyInfo<Guid> ImageIdProperty =
            RegisterProperty<Guid>(c => c.ImageId);

        /// <summary>
        /// 图形的状态索引。
        /// </summary>
        public static readonly PropertyInfo<int> StatusIdProperty =
            RegisterProperty<int>(c => c.StatusId, "StatusId", -1);

        /// <summary>
        /// 图像源。
        /// </summary>
        public static readonly PropertyInfo<ImageSourceType> ImageSourceTypeProperty =
            RegisterProperty<ImageSourceType>(c => c.ImageSourceType);

        /// <summary>
        /// 图像描述。
        /// </summary>
        public static readonly PropertyInfo<string> ImageDescriptionProperty =
            RegisterProperty<string>(c => c.ImageDescription);

        /// <summary>
        /// 自动拉伸
        /// </summary>
        public static readonly PropertyInfo<bool> IsAutoFitProperty =
            RegisterProperty<bool>(c => c.IsAutoFit);

        /// <summary>
        /// 渐变方向。
        /// </summary>
        public static readonly PropertyInfo<GradientOrientationType> GradientOrientationProperty =
            RegisterProperty<GradientOrientationType>(c => c.GradientOrientation);

        /// <summary>
        /// 渐变模式。
        /// </summary>
        public static readonly PropertyInfo<GradientType> GradientModeProperty =
            RegisterProperty<GradientType>(c => c.GradientMode);

        /// <summary>
        /// 不透明度。
        /// </summary>
        public static readonly PropertyInfo<int> OpacityProperty =
            RegisterProperty<int>(c => c.Opacity);

        /// <summary>
        /// Cache behind PictureMetadata. It is NonSerialized and NotUndoable, so a copy or an undo
        /// comes back with it null, and the getter then rebuilds it from Image on first use.
        /// </summary>
        [NonSerialized] [NotUndoable] private PictureMetadata _pictureMetadata;

        /// <summary>
        /// 背景填充模式。
        /// </summary>
        public BackgroundFillType BackgroundFillMode
        {
            get
            {
                return
                    GetProperty<BackgroundFillType>(BackgroundFillModeProperty);
            }
            set
            {
                SetProperty(BackgroundFillModeProperty, value);
            }
        }

        /// <summary>
        /// 背景颜色。
        /// </summary>
        public string BackgroundColor
        {
            get
            {
                return
                    GetProperty<string>(BackgroundColorProperty);
            }
            set
            {
                SetProperty(BackgroundColorProperty, value);
            }
        }

        /// <summary>
        /// 前景颜色。
        /// </summary>
        public string ForegroundColor
        {
            get
            {
                return
                    GetProperty<string>(ForegroundColorProperty);
            }
            set
            {
                SetProperty(ForegroundColorProperty, value);
            }
        }

        /// <summary>
        /// 纹理。
        /// </summary>
        public string Texture
        {
            get
            {
                return
                    GetProperty<string>(TextureProperty);
            }
            set
            {
                SetProperty(TextureProperty, value);
            }
        }

        /// <summary>
        /// 背景图片。
        /// </summary>
        public byte[] Image
        {
            get
            {
                return GetProperty<byte[]>(ImageProperty);
            }
            set
            {
                SetProperty(ImageProperty, value);
            }
        }

        /// <summary>
        /// 背景图片的元数据。
        /// </summary>
        public PictureMetadata PictureMetadata
        {
            get
            {
                // Throws InvalidOperationException unless ImageSourceType is File, so metadata is
                // never built for a graphics-library background.
                AssertFromFile();
                // Reuses the cached instance, so the bytes are only parsed again after
                // RefreshMetadata or a null cache forces it.
                if (_pictureMetadata != null)
                {
                    return _pictureMetadata;
                }

                // Built from the current Image bytes; after this, the rule on ImageProperty keeps
                // the cache in step whenever Image is replaced.
                _pictureMetadata = new PictureMetadata(Image);
                return _pictureMetadata;
            }
        }

        /// <summary>
        /// 图形库的Id。
        /// </summary>
        public Guid ImageId
        {
            get
            {
                return GetProperty<Guid>(ImageIdProperty);
            }
            set
            {
                SetProperty(ImageIdProperty, value);
            }
        }

        /// <summary>
        /// 图形的状态索引。
        /// </summary>
        public int StatusId
        {
            get
            {
                // Reads -1 until a status graphic is chosen or a stored value is fetched, because
                // the property is registered with -1 as its default.
                return GetProperty<int>(StatusIdProperty);
            }
            set
            {
                SetProperty(StatusIdProperty, value);
            }
        }

        /// <summary>
        /// 图形资源类型。
        /// </summary>
        public ImageSourceType ImageSourceType
        {
            get
            {
                return GetProperty<ImageSourceType>(ImageSourceTypeProperty);
            }
            set
            {
                SetProperty(ImageSourceTypeProperty, value);
            }
        }

        /// <summary>
        /// 有图形库时对图形的描述信息。
        /// </summary>
        public string ImageDescription
        {
            get
            {
                return GetProperty<string>(ImageDescriptionProperty);
            }
            set
            {
                SetProperty(ImageDescriptionProperty, value);
            }
        }

        /// <summary>
        /// 自动拉伸
        /// </summary>
        public bool IsAutoFit
        {
            get
            {
                return GetProperty<bool>(IsAutoFitProperty);
            }
            set { SetProperty(IsAutoFitProperty, value); }
        }

        /// <summary>
        /// 渐变方向。
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get
            {
                return
                    GetProperty<GradientOrientationType>(GradientOrientationProperty);
            }
            set
            {
                SetProperty(GradientOrientationProperty, value);
            }
        }

        /// <summary>
        /// 渐变模式。
        /// </summary>
        public GradientType GradientMode
        {
            get
            {
                return
                    GetProperty<GradientType>(GradientModeProperty);
            }
            set
            {
                SetProperty(GradientModeProperty, value);
            }
        }

        /// <summary>
        /// 不透明度。
        /// </summary>
        public int Opacity
        {
            get
            {
                return GetProperty<int>(OpacityProperty);
            }
            set
            {
                SetProperty(OpacityProperty, value);
            }
        }

        private void AssertFromFile()
        {
            // Shared guard used by the PictureMetadata getter; any other source type, such as
            // GraphLib, is rejected with an exception.
            if (ImageSourceType != ImageSourceType.File)
            {
                throw new InvalidOperationException(@"图片来源不是文件。");
            }
        }

        /// <summary>
        /// 设置图片路劲
        /// </summary>
        /// <param name="fileName">路劲</param>
        public void SetImageFromFile(String fileName)
        {
            // Reads the whole file into a buffer sized to the stream length and stores it as the
            // image. The source type and the description are set afterwards, so each assignment
            // fires its own change handling before the final rule check.
            using (var fileStream = File.OpenRead(fileName))
            {
                var buffer = new byte[fileStream.Length];
                fileStream.Read(buffer, 0, buffer.Length);
                Image = buffer;
                ImageSourceType = ImageSourceType.File;
                // Keeps only the file name without its directory, e.g. a path ending in
                // "\pics\bg.png" gives "bg.png".
                ImageDescription = new FileInfo(fileName).Name;
                // Runs ImageIdRule once more after Image, ImageSourceType and ImageDescription all
                // hold their new values, so the shown result matches the final combination.
                CheckRulesAndNotifyChanged(ImageIdProperty);
            }
        }

        #region Constructor

        /// <summary>
        /// 私有构造函数。
        /// </summary>
        private HMIWindowBackground()
        {
        } //Use factory methods to create object.

        /// <summary>
        /// 创建图窗体背景。
        /// </summary>
        public static HMIWindowBackground CreateAsChild()
        {
            // Routed by the CSLA data portal to Child_Create, which sets the defaults.
            return DataPortal.CreateChild<HMIWindowBackground>();
        }

        /// <summary>
        /// 创建对象。
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks stops rule checks and change notifications while the defaults
            // are written, including the IsAutoFit assignment that goes through its setter.
            using (BypassPropertyChecks)
            {
                SetProperty(BackgroundFillModeProperty, BackgroundFillType.None);
                SetProperty(BackgroundColorProperty, "White");
                SetProperty(ForegroundColorProperty, "Black");
                SetProperty(GradientModeProperty, GradientType.BackgroundEnds);
                IsAutoFit = true;
            }

            // The CSLA base call runs the business rules once all defaults are in place.
            base.Child_Create();
        }

        /// <summary>
        /// 从图形库设置图片
        /// </summary>
        /// <param name="graph">图形</param>
        public void SetImageFromGraphLib(IVectorGraphic graph)
        {
            // Stores only the library Id and name; Image bytes and StatusId keep their previous
            // values, so the status overload below is needed to set a state.
            ImageId = graph.Id;
            ImageSourceType = ImageSourceType.GraphLib;
            ImageDescription = graph.Name;
        }

        /// <summary>
        /// 从图形库设置图片
        /// </summary>
        /// <param name="statusVectorGraphic">状态图形</param>
        public void SetImageFromGraphLib(IStatusVectorGraphic statusVectorGraphic)
        {
            // Points at the parent graphic, then records which of its states is shown, e.g. Index
            // 2 gives StatusId 2.
            SetImageFromGraphLib(statusVectorGraphic.Parent);
            StatusId = statusVectorGraphic.Index;
        }

        #endregion Constructor

        #region Csla.BusinessBase Members

        /// <summary>
        /// 添加业务规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Validates ImageId. PropertyHasChanged and the reference hooks also re-run it,
            // because its outcome depends on other properties.
            BusinessRules.AddRule(new ImageIdRule());

            // Every change to Image calls RefreshMetadata, so the cached metadata never describes
            // old bytes.
            BusinessRules.AddRule(new Lambda(ImageProperty, t => ((HMIWindowBackground)t.Target).RefreshMetadata()));
        }

        /// <summary>
        /// 更新元数据
        /// </summary>
        private void RefreshMetadata()
        {
            // A null image drops the cache. A cache that already exists is rebuilt from the new
            // bytes. A cache that was never built stays null, and the getter builds it on first
            // use.
            if (Image == null)
            {
                _pictureMetadata = null;
            }
            else if (_pictureMetadata != null)
            {
                _pictureMetadata = new PictureMetadata(Image);
            }
        }

        #endregion Csla.BusinessBase Members

        #region ModelBase Members

        /// <summary>
        /// 属性已改变。
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // ImageIdRule reads these three properties, so a change to any of them re-checks
            // ImageId and refreshes its error state in bound views.
            if (property == BackgroundFillModeProperty
                || property == ImageSourceTypeProperty
                || property == ImageProperty)
            {
                CheckRulesAndNotifyChanged(ImageIdProperty);
            }
        }

        #endregion ModelBase Members

        #region IReferenceModel Members

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // ImageIdRule returns early for unreferenced objects, so gaining a project reference
            // must re-check ImageId to surface errors.
            BusinessRules.CheckRules(ImageIdProperty);
        }
        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Losing the reference re-checks ImageId; the rule then returns early without adding
            // errors.
            BusinessRules.CheckRules(ImageIdProperty);
        }

        /// <summary>
        /// 初始化引用集合。
        /// </summary>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Declares ImageId as a reference into the graphics library and lists
            // BackgroundFillMode and ImageSourceType with it, the same two properties
            // IsPropertyEffective reads.
            referenceRelations.Add(
                new ReferenceRelationInfo(
                    ImageIdProperty,
                    new IPropertyInfo[]
                        {
                            BackgroundFillModeProperty,
                            ImageSourceTypeProperty
                        },
                    ReferenceTypes.GraphicsLib));
        }

        /// <summary>
        /// 判断属性的有效性。
        /// </summary>
        /// <param name="property">属性。</param>
        /// <returns>true表示属性有效。</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == ImageIdProperty)
            {
                // ImageId counts only for an image fill sourced from the library, e.g. Image fill
                // with a File source returns false.
                return BackgroundFillMode == BackgroundFillType.Image
                && ImageSourceType == ImageSourceType.GraphLib;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion IReferenceModel Members

        #region IObjectPortal

        /// <summary>
        /// 从数据访问传输层对象黄沙指定对象的数据。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">数据访问对象。</param>
        public static HMIWindowBackground FetchAsChild(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            // The data portal routes this to Child_Fetch with the same DTO.
            return DataPortal.FetchChild<HMIWindowBackground>(hMIWindowBackgroundDto);
        }

        /// <summary>
        /// 从数据访问传输层对象黄沙指定对象的数据。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">数据访问对象。</param>
        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            if (hMIWindowBackgroundDto == null)
            {
                throw new ArgumentNullException(@"hMIWindowBackgroundDto");
            }

            // All fields are copied with rules and notifications suppressed, so no partial
            // combination (new fill mode, old source type) is validated during the load. Enum
            // values are converted with FromDto.
            using (BypassPropertyChecks)
            {
                BackgroundFillMode = hMIWindowBackgroundDto.BackgroundFillMode.FromDto();
                BackgroundColor = hMIWindowBackgroundDto.BackgroundColor;
                ForegroundColor = hMIWindowBackgroundDto.ForegroundColor;
                Texture = hMIWindowBackgroundDto.Texture;
                Image = hMIWindowBackgroundDto.Image;
                ImageId = hMIWindowBackgroundDto.ImageId;
                ImageSourceType = hMIWindowBackgroundDto.ImageSourceType.FromDto();
                ImageDescription = hMIWindowBackgroundDto.ImageDescription;
                IsAutoFit = hMIWindowBackgroundDto.IsAutoFit;
                GradientOrientation = hMIWindowBackgroundDto.GradientOrientation.FromDto();
                GradientMode = hMIWindowBackgroundDto.GradientMode.FromDto();
                Opacity = hMIWindowBackgroundDto.Opacity;
                StatusId = hMIWindowBackgroundDto.StatusId;
            }
        }

        /// <summary>
        /// 将对象数据保存在指定数据访问传输层对象中。
        /// </summary>
        /// <param name="hMIWindowBackgroundDto">数据访问传输层对象。</param>
        public void Save(HMIWindowBackgroundDto hMIWindowBackgroundDto)
        {
            if (hMIWindowBackgroundDto == null)
            {
                throw new ArgumentNullException(@"hMIWindowBackgroundDto");
            }

            // Fields other than the image fields are always written. Enum values are converted
            // with ToDto.
            hMIWindowBackgroundDto.BackgroundFillMode = BackgroundFillMode.ToDto();
            hMIWindowBackgroundDto.BackgroundColor = BackgroundColor;
            hMIWindowBackgroundDto.ForegroundColor = ForegroundColor;
            hMIWindowBackgroundDto.Texture = Texture;
            // Image bytes are written only for a file-sourced image fill. A library image writes
            // just its description and Id. Any other fill mode leaves the DTO's Image,
            // ImageDescription and ImageId untouched.
            if (BackgroundFillMode == BackgroundFillType.Image
                && ImageSourceType == ImageSourceType.File)
            {
                hMIWindowBackgroundDto.Image = Image;
                hMIWindowBackgroundDto.ImageDescription = ImageDescription;
                hMIWindowBackgroundDto.ImageId = ImageId;
            }
            else if (BackgroundFillMode == BackgroundFillType.Image
                     && ImageSourceType == ImageSourceType.GraphLib)
            {
                hMIWindowBackgroundDto.ImageDescription = ImageDescription;
                hMIWindowBackgroundDto.ImageId = ImageId;
            }
           
            hMIWindowBackgroundDto.ImageSourceType = ImageSourceType.ToDto();
            hMIWindowBackgroundDto.IsAutoFit = IsAutoFit;
            hMIWindowBackgroundDto.GradientOrientation = GradientOrientation.ToDto();
            hMIWindowBackgroundDto.GradientMode = GradientMode.ToDto();
            hMIWindowBackgroundDto.Opacity = Opacity;
            hMIWindowBackgroundDto.StatusId = StatusId;
        }

        #endregion IObjectPortal

        /// <summary>
        /// 图片ID的验证规则
        /// </summary>
        public sealed class ImageIdRule : CommonBusinessRule
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            public ImageIdRule()
            {
                // Errors from this rule are attached to ImageId, so the UI shows them on that
                // property.
                PrimaryProperty = ImageIdProperty;
            }

            /// <summary>
            /// 验证图片ID的合法性
            /// </summary>
            /// <param name="context">验证上下文</param>
            protected override void Execute(RuleContext context)
            {
                base.Execute(context);

                HMIWindowBackground robj = context.Target as HMIWindowBackground;
                if (robj == null)
                {
                    throw new ArgumentNullException(@"info");
                }
                // Unreferenced objects get no errors and no description changes from this rule.
                if (!robj.IsReferenced)
                {
                    return;
                }

                // For a non-image fill, the description is parked in OldImageDescribe and then
                // cleared. For example, switching from Image to a colour fill with "bg.png" stores
                // "bg.png" and empties ImageDescription.
                if (robj.BackgroundFillMode != BackgroundFillType.Image)
                {
                    if (!string.IsNullOrEmpty(robj.ImageDescription))
                    {
                        //把图片的说明备份到局部变量里面
                        robj.OldImageDescribe = robj.ImageDescription;
                    }
                    robj.ImageDescription = String.Empty;
                     return;
                }

                // Back on an image fill, an empty description is restored from OldImageDescribe,
                // so "bg.png" returns. A non-empty description becomes the new backup.
                if (String.IsNullOrEmpty(robj.ImageDescription))
                {
                    //如果图片说明为空，但是局部变量里面图片的说明不为空，则应该还原用户定义的图片的说明
                    robj.ImageDescription = robj.OldImageDescribe;
                }
                else
                {
                   robj.OldImageDescribe = robj.ImageDescription;
                }
                // A file-sourced image with null or zero-length bytes is reported as unselected.
                if (robj.ImageSourceType == ImageSourceType.File
                    && (robj.Image == null || robj.Image.Length == 0))
                {
                    context.AddErrorResult(ImageIdProperty, StringParser.Parse("${res:请选择背景图片。}"));
                }

                // From here on, only library-sourced images are checked further.
                if (robj.ImageSourceType != ImageSourceType.GraphLib)
                {
                    return;
                }

                // An empty Guid means no graphic was chosen. The method returns so the library
                // lookup below never runs with it.
                if (robj.ImageId == Guid.Empty)
                {
                    context.AddErrorResult(ImageIdProperty, StringParser.Parse("${res:请选择背景图片。}"));
                    return;
                }

                // The Id is looked up in the project's graphics library service; a graphic deleted
                // from the library produces this error.
                if (!robj.ProjectContext.Services.ProjectGraphLibraryService.Exists(robj.ImageId))
                {
                    context.AddErrorResult(ImageIdProperty,StringParser.Parse("${res:引用的图形不存在}"));
                }
            }
        }
    }
}
