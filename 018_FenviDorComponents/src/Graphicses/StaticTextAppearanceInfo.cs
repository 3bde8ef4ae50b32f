/*
 * Holds the appearance settings of a static text element as a CSLA child business object: border,
 * fill, shadow, and an optional picture taken either from an imported file or from the project
 * graphics library. Instances come from CreateAsChild or FetchAsChild through the data portal, and
 * Save writes the state back into a StaticTextAppearanceInfoDto. Business rules tie the properties
 * together: the border and fill rules push one of the two back into use when the other is off, and
 * the picture rules report a missing picture, an oversized file image or a missing library
 * graphic. Init subscribes to the border and fill children so that their own property changes
 * re-run those rules, so it runs again after create, fetch and deserialization. When a picture
 * file lies outside the project folder, Save copies it under HMI\Lib\ImportImage, and Child_Fetch
 * looks for it there.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using Torvoto;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// 静态文本外观信息。
    /// </summary>
    [Serializable]
    public class StaticTextAppearanceInfo : XmlModelBase<StaticTextAppearanceInfo>, IStaticTextAppearanceModel
    {
        #region 属性定义

        /// <summary>
        /// Cache for metadata parsed from ImageData, built lazily by the PictureMetadata getter and
        /// replaced by RefreshMetadata. It is left out of serialization, so a deserialized copy
        /// rebuilds it from ImageData on first read, and undo leaves it untouched.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private PictureMetadata _pictureMetadata;

        public static readonly PropertyInfo<bool> IsEnableAppearanceProperty = RegisterProperty<bool>(c => c.IsEnableAppearance);

        /// <summary>
        /// 是否启用外观。
        /// </summary>
        public bool IsEnableAppearance
        {
            get { return GetProperty(IsEnableAppearanceProperty); }
            set { SetProperty(IsEnableAppearanceProperty, value); }
        }

        /// <summary>
        /// Border settings held as a child object. Both Child_Create and both branches of
        /// Child_Fetch assign it, and the border rule reads IsLineUsed on it.
        /// </summary>
        public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

        /// <summary>
        /// 边框。
        /// </summary>
        public GraphicsDashStyle BorderStyle
        {
            get { return GetProperty(BorderStyleProperty); }
            private set { SetProperty(BorderStyleProperty, value); }
        }

        /// <summary>
        /// Fill child, assigned on create and on every fetch. FillPropertyChanged re-checks its
        /// rule whenever any property of the fill changes.
        /// </summary>
        public static readonly PropertyInfo<GraphicsFill> FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

        /// <summary>
        /// 填充。
        /// </summary>
        public GraphicsFill Fill
        {
            get { return GetProperty(FillProperty); }
            private set { SetProperty(FillProperty, value); }
        }

        /// <summary>
        /// Shadow child. Unlike border and fill, Child_Fetch leaves it unset when the DTO has no
        /// shadow, and Save skips it while it is null.
        /// </summary>
        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty = RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);

        /// <summary>
        /// 阴影。
        /// </summary>
        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsEnableTextImageProperty = RegisterProperty<bool>(c => c.IsEnableTextImage);

        /// <summary>
        /// 放置图片。
        /// </summary>
        public bool IsEnableTextImage
        {
            get { return GetProperty(IsEnableTextImageProperty); }
            set { SetProperty(IsEnableTextImageProperty, value); }
        }

        /// <summary>
        /// Registered with a default of true. The setter uses LoadProperty, which stores the value
        /// without the rule checks and change tracking that SetProperty does, and then raises the
        /// change notification by hand so that bindings still update.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAllPicturesProperty = RegisterProperty<bool>(c => c.IsAllPictures, "IsAllPictures", true);

        /// <summary>
        /// 只用于UI显示、绑定的属性
        /// </summary>
        public bool IsAllPictures
        {
            get { return GetProperty(IsAllPicturesProperty); }
            private set
            {
                LoadProperty(IsAllPicturesProperty, value);
                OnPropertyChanged(IsAllPicturesProperty);
            }
        }

        /// <summary>
        /// Raw bytes of the picture. Load and LoadFromFile set them directly and LoadFromGraphLib
        /// clears them. On fetch they are read from the imported file when ImageImportPath is
        /// present, otherwise taken from the DTO.
        /// </summary>
        public static readonly PropertyInfo<byte[]> ImageDataProperty = RegisterProperty<byte[]>(c => c.ImageData);

        /// <summary>
        /// 图片数据。
        /// </summary>
        public byte[] ImageData
        {
            get { return GetProperty(ImageDataProperty); }
            set { SetProperty(ImageDataProperty, value); }
        }

        /// <summary>
        /// Path of the imported picture file. While it is non-empty, Save stores the path plus a
        /// copy of the file in the project instead of the bytes. Load clears it so that the bytes
        /// are saved instead.
        /// </summary>
        public static readonly PropertyInfo<string> ImageImportPathProperty = RegisterProperty<string>(c => c.ImageImportPath);

        /// <summary>
        /// 存储文件导入的本地路径
        /// </summary>
        public string ImageImportPath
        {
            get { return GetProperty(ImageImportPathProperty); }
            set { SetProperty(ImageImportPathProperty, value); }
        }

        /// <summary>
        /// 图片元数据。
        /// </summary>
        public PictureMetadata PictureMetadata
        {
            // Throws InvalidOperationException unless PictureOrigin is File, so callers must test
            // the origin first, as the ImageData rule does. The first read parses ImageData and
            // keeps the result, and later reads reuse it until RefreshMetadata replaces it.
            get
            {
                AssertFromFile();

                if (_pictureMetadata != null)
                    return _pictureMetadata;

                _pictureMetadata = new PictureMetadata(ImageData);

                return _pictureMetadata;
            }
        }

        /// <summary>
        /// Id of the graphic picked from the graphics library. It is set only by LoadFromGraphLib
        /// or by fetch, and it is validated only while PictureOrigin is GraphicsLibrary.
        /// </summary>
        public static readonly PropertyInfo<Guid> GraphIdProperty = RegisterProperty<Guid>(c => c.GraphId);

        /// <summary>
        /// 图形ID。
        /// </summary>
        public Guid GraphId
        {
            get { return GetProperty(GraphIdProperty); }
            private set { SetProperty(GraphIdProperty, value); }
        }

        /// <summary>
        /// 状态索引。
        /// </summary>
        public static readonly PropertyInfo<int> StatusIndexProperty = RegisterProperty<int>(c => c.StatusIndex);

        /// <summary>
        /// 状态ID。
        /// </summary>
        public int StatusIndex
        {
            get { return GetProperty(StatusIndexProperty); }
            private set { SetProperty(StatusIndexProperty, value); }
        }

        /// <summary>
        /// Whether the picture comes from a file or from the graphics library. None combined with
        /// IsEnableTextImage makes the PictureOrigin rule report an error. LoadedFromStream and
        /// LoadFromGraphLib set it.
        /// </summary>
        public static readonly PropertyInfo<PictureOriginType> PictureOriginProperty = RegisterProperty<PictureOriginType>(c => c.PictureOrigin);

        /// <summary>
        /// 图片来源。
        /// </summary>
        public PictureOriginType PictureOrigin
        {
            get { return GetProperty(PictureOriginProperty); }
            private set { SetProperty(PictureOriginProperty, value); }
        }

        /// <summary>
        /// 预览图片路径
        /// </summary>
        public static readonly PropertyInfo<string> PreviewImagePathProperty = RegisterProperty<string>(c=> c.PreviewImagePath);

        /// <summary>
        /// LoadFromFile sets it from saveImagePath and LoadFromGraphLib from relativePath. It is
        /// saved and fetched only while IsEnableTextImage is on.
        /// </summary>
        public string PreviewImagePath
        {
            get { return GetProperty(PreviewImagePathProperty); }
            set { SetProperty(PreviewImagePathProperty, value); }
        }

        /// <summary>
        /// 判断引用错误时显示的图片
        /// </summary>
        public static readonly PropertyInfo<Visibility>ErrorImageShowProperty = RegisterProperty<Visibility>(c => c.ErrorImageShow);

        /// <summary>
        /// Written by the PictureOrigin rule: Visible while the picture is enabled but has no
        /// origin, Collapsed otherwise.
        /// </summary>
        public Visibility ErrorImageShow
        {
            get { return GetProperty(ErrorImageShowProperty); }
            set { SetProperty(ErrorImageShowProperty, value); }
        }

        /// <summary>
        /// 图片是否是Png格式
        /// </summary>
        public static readonly PropertyInfo<bool> IsPngFileProperty = RegisterProperty<bool>(c => c.IsPngFile);

        /// <summary>
        /// Refreshed from the parsed metadata by RefreshMetadata, and copied to and from the DTO
        /// along with the other picture fields.
        /// </summary>
        public bool IsPngFile
        {
            get { return GetProperty(IsPngFileProperty); }
            private set { SetProperty(IsPngFileProperty, value); }
        }

        /// <summary>
        /// 断言图片来源为文件
        /// </summary>
        private void AssertFromFile()
        {
            // Guards the PictureMetadata getter, so metadata is parsed only for file pictures.
            // Library pictures carry no ImageData.
            if (PictureOrigin != PictureOriginType.File)
            {
                throw new InvalidOperationException("图片来源不是文件。");
            }
        }

        #endregion

        #region 构造函数
        public StaticTextAppearanceInfo()
        {
        }

        #endregion

        #region 重写方法

        /// <summary>
        /// 添加验证规则。
        /// </summary>
        protected override void AddBusinessRules()
        {
            // Each Dependency makes a change of the first property also re-run the rules of the
            // second. Switching PictureOrigin or IsEnableTextImage therefore re-validates the
            // library graphic and the image size, and toggling IsEnableTextImage also re-evaluates
            // the missing-picture rule on PictureOrigin.
            base.AddBusinessRules();
            BusinessRules.AddRule(new Dependency(PictureOriginProperty, GraphIdProperty));
            BusinessRules.AddRule(new Dependency(PictureOriginProperty, ImageDataProperty));

            BusinessRules.AddRule(new Dependency(IsEnableTextImageProperty, GraphIdProperty));
            BusinessRules.AddRule(new Dependency(IsEnableTextImageProperty, ImageDataProperty));
            BusinessRules.AddRule(new Dependency(IsEnableTextImageProperty, PictureOriginProperty));

            //以下规则会相互影响
            AddBorderStyleRule();

            AddFillRule();

            //当启用图片功能但是没有添加图片时提示
            BusinessRules.AddRule(new Lambda(PictureOriginProperty, t =>
            {
                var target = t.Target as StaticTextAppearanceInfo;

                // Example: ticking the image option on a new object, whose PictureOrigin is still
                // None, shows the error picture and adds the message. Once Load or
                // LoadFromGraphLib sets an origin, the next check collapses the error picture
                // again.
                if (target.PictureOrigin == PictureOriginType.None && target.IsEnableTextImage)
                {
                    // This sets the checked object's property from inside the rule; it drives the
                    // error picture shown in the UI.
                    target.ErrorImageShow = Visibility.Visible;
                    t.AddErrorResult(StringParser.Parse("${res:请从文件或者图库导入图片。}"));
                }
                else
                {
                    target.ErrorImageShow = Visibility.Collapsed;
                }
            }));

            //判断是否是从文件导入，并且尺寸超过规定的大小时，提示图片尺寸超限
            BusinessRules.AddRule(new Lambda(ImageDataProperty, (RuleContext t) =>
            {
                var target = t.Target as StaticTextAppearanceInfo;

                // The origin test comes first so that PictureMetadata, which throws for any origin
                // other than File, is read only for file pictures.
                if (target.PictureOrigin != PictureOriginType.File || target.PictureMetadata == null)
                    return;

                if (!target.IsEnableTextImage)
                {
                    return;
                }

                // Re-parses the current bytes because the cached metadata may belong to an earlier
                // ImageData. This also updates IsPngFile.
                target.RefreshMetadata();

                // The limit is 2048 pixels per side on the raw size. A 3000×1000 picture fails on
                // its width, while a 2048×2048 one passes.
                if (target.PictureMetadata?.RawWidth > 2048 || target.PictureMetadata?.RawHeight > 2048)
                {
                    t.AddErrorResult(ImageDataProperty, FenviDor.Services.Fs.StringParser.Parse("${res:StaticPicture_SizeLimit}"));
                }
            }));

            BusinessRules.AddRule(new Lambda(GraphIdProperty, c =>
            {
                var target = c.Target as StaticTextAppearanceInfo;

                if (target == null)
                {
                    throw new ArgumentNullException("info");
                }

                // The existence check below needs ProjectContext, so the rule runs only while the
                // object is attached to a project. OnReferenced and OnUnReferenced re-run it when
                // that state changes.
                if(!target.IsReferenced)
                {
                    return;
                }

                if (target.PictureOrigin != PictureOriginType.GraphicsLibrary)
                {
                    return;
                }

                if(!target.IsEnableTextImage)
                {
                    return;
                }

                // An empty GUID means nothing was picked. It is reported before the library
                // lookup, so the lookup only runs with a real id.
                if (target.GraphId.IsEmpty())
                {
                    c.AddErrorResult(GraphIdProperty, StringParser.Parse("${res:请从图库选择一个图形}"));
                    return;
                }

                // Looks the id up in the project's graph library service, so a graphic removed
                // from the library makes this object invalid.
                if (!target.ProjectContext.Services.ProjectGraphLibraryService.Exists(target.GraphId))
                {
                    c.AddErrorResult(GraphIdProperty, StringParser.Parse("${res:引用的图形不存在}"));
                    return;
                }
            }));
        }

        /// <summary>
        /// 添加边线线型规则。
        /// </summary>
        private void AddBorderStyleRule()
        {
            // When the border line is off, the fill is switched on. Together with the fill rule,
            // turning one off forces the other on when the rules run. The change is made on the
            // child, whose PropertyChanged then re-runs the fill rule through FillPropertyChanged.
            var lambda = new Lambda(BorderStyleProperty, t =>
            {
                var target = t.Target as StaticTextAppearanceInfo;

                if (target != null && !target.BorderStyle.IsLineUsed)
                {
                    target.Fill.UseFill = true;
                }
            });

            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// 添加填充规则。
        /// </summary>
        private void AddFillRule()
        {
            // Mirror of the border rule. For example, with the border already off, unticking the
            // fill switches the border line back on.
            var lambda = new Lambda(FillProperty, t =>
            {
                var target = t.Target as StaticTextAppearanceInfo;

                if (target != null && !target.Fill.UseFill)
                {
                    target.BorderStyle.IsLineUsed = true;
                }
            });

            BusinessRules.AddRule(lambda);
        }

        /// <summary>
        /// 被引用时。
        /// </summary>
        /// <param name="projectContext">项目上下文。</param>
        protected override void OnReferenced(IHmiProject projectContext)
        {
            // Re-checks the GraphId rule now that the object is attached to a project and the rule
            // no longer returns early.
            base.OnReferenced(projectContext);

            BusinessRules.CheckRules(GraphIdProperty);
        }

        /// <summary>
        /// 取消引用时。
        /// </summary>
        protected override void OnUnReferenced()
        {
            // Re-checks GraphId after detaching. The rule now returns early, so a library error
            // reported while attached is replaced by an empty result.
            base.OnUnReferenced();

            BusinessRules.CheckRules(GraphIdProperty);
        }

        /// <summary>
        /// 初始化引用关系。
        /// </summary>
        /// <param name="referenceRelations">验证关系。</param>
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);

            // Records that GraphId refers to the graphics library, paired with PictureOrigin.
            referenceRelations.Add(new ReferenceRelationInfo(GraphIdProperty, PictureOriginProperty, ReferenceTypes.GraphicsLib));
        }

        /// <summary>
        /// 判断指定的属性是否当前有效。
        /// </summary>
        /// <param name="property">属性。</param>
        /// <returns>是否有效。</returns>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // GraphId counts only while the picture comes from the graphics library. A leftover id
            // from an earlier library pick is reported as not effective for file pictures.
            if (property == GraphIdProperty)
            {
                return PictureOrigin == PictureOriginType.GraphicsLibrary;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion

        /// <summary>
        /// 刷新图片Metadata
        /// </summary>
        private void RefreshMetadata()
        {
            // With no bytes the cache is cleared instead of parsing null. IsPngFile then keeps its
            // previous value.
            if (ImageData == null)
            {
                _pictureMetadata = null;
                return;
            }

            _pictureMetadata = new PictureMetadata(ImageData);
            IsPngFile = _pictureMetadata.IsPng;
        }

        #region 数据操作

        /// <summary>
        /// 从文件载入。
        /// </summary>
        /// <param name="fileName">文件名。</param>
        /// <param name="imageData">图片数据流。</param>
        public void LoadFromFile(string fileName, string pathName, string saveImagePath, byte[] imageData)
        {
            // The bytes are assigned before LoadedFromStream switches PictureOrigin to File. The
            // ImageData rule therefore first exits on the old origin, then runs again with File
            // through the Dependency on PictureOrigin.
            ImageImportPath = fileName;
            ImageData = imageData;
            PreviewImagePath = saveImagePath;
            LoadedFromStream();
        }

        /// <summary>
        /// 从流中载入。
        /// </summary>
        /// <param name="stream">数据流。</param>
        public void Load(Stream stream)
        {
            // Clearing the import path makes Save write the bytes into the DTO, since there is no
            // file to copy.
            ImageImportPath = null;
            ImageData = stream.ReadAllBytes();
            LoadedFromStream();
        }

        /// <summary>
        /// 通过流加载之后
        /// </summary>
        private void LoadedFromStream()
        {
            // Marks the picture as coming from a file, which enables the PictureMetadata getter
            // and the size rule.
            PictureOrigin = PictureOriginType.File;
            IsAllPictures = true;
        }

        /// <summary>
        /// 从图形库中读取。
        /// </summary>
        /// <param name="id">库中对象的 ID。</param>
        /// <param name="statusId">状态 ID。</param>
        /// <param name="imagePath">预览图路径</param>
        internal void LoadFromGraphLib(Guid id, int statusId, string imagePath, string relativePath)
        {
            // PictureOrigin is set first for two reasons. Clearing ImageData then runs the
            // ImageData rule with a library origin, where it returns before touching
            // PictureMetadata. The GraphId rule also sees GraphicsLibrary when GraphId is
            // assigned.
            PictureOrigin = PictureOriginType.GraphicsLibrary;
            ImageData = null;
            GraphId = id;
            StatusIndex = statusId;
            PreviewImagePath = relativePath;
        }
        #endregion

        #region 创建
        public static StaticTextAppearanceInfo CreateAsChild()
        {
            // Goes through the CSLA data portal, which calls Child_Create.
            return DataPortal.CreateChild<StaticTextAppearanceInfo>();
        }

        #region DataPortal
        /// <summary>
        /// 创建子对象
        /// </summary>
        protected override void Child_Create()
        {
            // Inside BypassPropertyChecks the setters store values without running rules, so the
            // border and fill rules do not react to the half-built state.
            using (BypassPropertyChecks)
            {
                IsEnableAppearance = false;
                IsEnableTextImage = false;
                // Defaults are a border line that is on and a fill with a white background and a
                // grey foreground. Child_Fetch uses the same defaults when the DTO has no border
                // or fill.
                BorderStyle = GraphicsDashStyle.CreateAsChild();
                Fill = GraphicsFill.CreateAsChild();
                Fill.BackgroundFillColor = "White";
                Fill.ForegroundFillColor = "#FFC0C0C0";

                Shadow = GraphicsShadow.CreateAsChild();

                BorderStyle.IsLineUsed = true;

                // Init attaches handlers to the new border and fill, so it has to follow their
                // assignment.
                Init();
            }

            base.Child_Create();
        }

        /// <summary>
        /// 获取之后调用
        /// </summary>
        protected override void OnFetched()
        {
            base.OnFetched();

            // Attaches the child handlers once the fetch has set border and fill.
            Init();
        }

        /// <summary>
        /// 在创建、加载和克隆对象后调用。
        /// </summary>
        /// <param name="context">streaming 上下文。</param>
        protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
        {
            base.OnDeserialized(context);
            // Attaches the child handlers on the deserialized or cloned copy, which the empty
            // constructor does not do.
            Init();
        }

        /// <summary>
        /// 初始化。
        /// </summary>
        private void Init()
        {
            // Any change on either child re-runs the matching rule on this object. This is how the
            // border and fill rules see changes made inside the children.
            BorderStyle.PropertyChanged += BorderStylePropertyChanged;
            Fill.PropertyChanged += FillPropertyChanged;
        }

        /// <summary>
        /// 填充色改变。
        /// </summary>
        private void FillPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(FillProperty);
        }

        /// <summary>
        /// 边线样式改变。
        /// </summary>
        private void BorderStylePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BusinessRules.CheckRules(BorderStyleProperty);
        }

        /// <summary>
        /// 子对象属性改变之后调用
        /// </summary>
        /// <param name="e"></param>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Only forwards to the base. Child changes are handled through the PropertyChanged
            // handlers from Init.
            base.OnChildChanged(e);
        }
        #endregion
        #endregion

        #region 取值
        public static StaticTextAppearanceInfo FetchAsChild(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            // Passes the DTO to Child_Fetch through the data portal.
            return DataPortal.FetchChild<StaticTextAppearanceInfo>(staticTextAppearanceInfoDto);
        }
        #region DataPortal
        [Obfuscation]
        private void Child_Fetch(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            if (staticTextAppearanceInfoDto == null)
            {
                throw new ArgumentNullException("staticTextAppearanceInfoDto");
            }

            // As in Child_Create, values are loaded without rule checks. OnFetched after the block
            // attaches the handlers.
            using (BypassPropertyChecks)
            {
                IsEnableAppearance = staticTextAppearanceInfoDto.IsEnableAppearance;
                if (staticTextAppearanceInfoDto.BorderStyle != null)
                {
                    BorderStyle = GraphicsDashStyle.FetchAsChild(staticTextAppearanceInfoDto.BorderStyle);
                }
                else
                {
                    // Init and the border/fill rules need both children, so a missing one gets
                    // the Child_Create default.
                    BorderStyle = GraphicsDashStyle.CreateAsChild();
                    BorderStyle.IsLineUsed = true;
                }

                if (staticTextAppearanceInfoDto.Fill != null)
                {
                    Fill = GraphicsFill.FetchAsChild(staticTextAppearanceInfoDto.Fill);
                }
                else
                {
                    Fill = GraphicsFill.CreateAsChild();
                    Fill.BackgroundFillColor = "White";
                    Fill.ForegroundFillColor = "#FFC0C0C0";
                }

                if (staticTextAppearanceInfoDto.Shadow != null)
                {
                    Shadow = GraphicsShadow.FetchAsChild(staticTextAppearanceInfoDto.Shadow);
                }
                // Picture fields are read only when the image option is on, and otherwise keep
                // their defaults. This matches Save, which writes them only in that case.
                IsEnableTextImage = staticTextAppearanceInfoDto.IsEnableTextImage;
                if (IsEnableTextImage)
                {
                    ImageImportPath = staticTextAppearanceInfoDto.ImageImportPath;
                    PreviewImagePath = staticTextAppearanceInfoDto.PreviewImagePath;

                     // A stored import path means the bytes live in a file. An empty path means
                     // they were embedded in the DTO.
                     if (!string.IsNullOrEmpty(ImageImportPath))
                    {
                        string tempPath = string.Empty;
                        // Without an open project, the base folder is the temporary project
                        // directory.
                        if (HmiServices.ProjectService.CurrentProject == null)
                        {
                            tempPath = DAL.DALInit.TempProjectDir;
                        }
                        else
                        {
                            tempPath = (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                        }
                        // 判断ImageImportPath指向的文件是否存在
                        if (!File.Exists(ImageImportPath) || !ImageImportPath.Contains(tempPath))
                        {
                            var fileName = Path.GetFileName(ImageImportPath);
                            var basePath = tempPath;
                            ImageImportPath = Path.Combine(basePath, "HMI", "Lib", "ImportImage", fileName);
                        }

                        // If the file is still missing, ImageData stays unset and the rebuilt path
                        // is kept.
                        if (File.Exists(ImageImportPath))
                        {
                            ImageData = File.ReadAllBytes(ImageImportPath);
                        }
                    }
                    else
                    {
                        ImageData = staticTextAppearanceInfoDto.ImageData;
                    }
                    GraphId = staticTextAppearanceInfoDto.GraphId;
                    StatusIndex = staticTextAppearanceInfoDto.StatusIndex;
                    // Converts the DTO's origin back with FromDto, the counterpart of the ToDto
                    // call in Save.
                    PictureOrigin = staticTextAppearanceInfoDto.PictureOrigin.FromDto();
                    IsPngFile = staticTextAppearanceInfoDto.IsPngFile;
                }
            }

            // Called directly after the bypass block has ended, so that Init attaches handlers to
            // the fetched children.
            OnFetched();
        }
        #endregion

        #endregion

        #region 保存

        public void Save(StaticTextAppearanceInfoDto staticTextAppearanceInfoDto)
        {
            if (staticTextAppearanceInfoDto == null)
            {
                throw new ArgumentNullException("staticTextAppearanceInfoDto");
            }

            // The DTO is filled in place. For each child that is present, a child DTO is created
            // only if missing and is then filled by that child's Save.
            staticTextAppearanceInfoDto.IsEnableAppearance = IsEnableAppearance;

            //边框
            if (BorderStyle != null)
            {
                if (staticTextAppearanceInfoDto.BorderStyle == null)
                {
                    staticTextAppearanceInfoDto.BorderStyle = new GraphicsDashStyleDto();
                }

                BorderStyle.Save(staticTextAppearanceInfoDto.BorderStyle);
            }

            //背景填充
            if (Fill != null)
            {
                if (staticTextAppearanceInfoDto.Fill == null)
                {
                    staticTextAppearanceInfoDto.Fill = new GraphicsFillDto();
                }

                Fill.Save(staticTextAppearanceInfoDto.Fill);
            }

            //阴影
            if (Shadow != null)
            {
                if (staticTextAppearanceInfoDto.Shadow == null)
                {
                    staticTextAppearanceInfoDto.Shadow = new GraphicsShadowDto();
                }

                Shadow.Save(staticTextAppearanceInfoDto.Shadow);
            }

            staticTextAppearanceInfoDto.IsEnableTextImage = IsEnableTextImage;

            // Picture fields are written only when the option is on. Otherwise the DTO keeps
            // whatever picture values it already held.
            if (staticTextAppearanceInfoDto.IsEnableTextImage)
            {
                staticTextAppearanceInfoDto.ImageImportPath = ImageImportPath;
                staticTextAppearanceInfoDto.PreviewImagePath = PreviewImagePath;
                // Bytes go into the DTO only when there is no import path. With a path, the file
                // copy in the project carries the picture.
                if (string.IsNullOrEmpty(staticTextAppearanceInfoDto.ImageImportPath))
                {
                    staticTextAppearanceInfoDto.ImageData = ImageData;
                }

                // Imported files outside the project folder are copied into HMI\Lib\ImportImage,
                // and the DTO path is redirected there. An existing file with the same name and
                // the same bytes is reused; a different image gets a numbered file name. Without a
                // current project the temporary folder is used, as in Child_Fetch.
                if (!string.IsNullOrEmpty(staticTextAppearanceInfoDto.ImageImportPath))
                {
                    var tempPath = HmiServices.ProjectService.CurrentProject == null
                        ? DAL.DALInit.TempProjectDir
                        : (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                    // Because of the substring test, any path that contains the base folder is
                    // treated as already inside the project and is left unchanged.
                    if (!staticTextAppearanceInfoDto.ImageImportPath.Contains(tempPath))
                    {
                        var importFileName = Path.GetFileName(staticTextAppearanceInfoDto.ImageImportPath);
                        var saveImportFile = Path.Combine(tempPath, "HMI", "Lib", "ImportImage", importFileName);
                        var path = Path.Combine(tempPath, "HMI", "Lib", "ImportImage");
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);
                        }
                        // Example: if ImportImage already holds a logo.png with other bytes, the
                        // loop tries logo_1.png, then logo_2.png, and stops at the first name that
                        // is free or holds identical bytes. With ImageData null the loop is
                        // skipped and an existing logo.png is reused as it is.
                        var index = 1;
                        while (ImageData != null && File.Exists(saveImportFile) && !File.ReadAllBytes(saveImportFile).SequenceEqual(ImageData))
                        {
                            importFileName = Path.GetFileNameWithoutExtension(staticTextAppearanceInfoDto.ImageImportPath) + "_" + index++ + Path.GetExtension(staticTextAppearanceInfoDto.ImageImportPath);
                            saveImportFile = Path.Combine(path, importFileName);
                        }
                        // Copies only when the chosen name is free. A file with identical bytes is
                        // kept and only referenced.
                        if (!File.Exists(saveImportFile))
                        {
                            File.Copy(staticTextAppearanceInfoDto.ImageImportPath, saveImportFile);
                        }
                        // The DTO now points at the copy, so the next fetch finds the file under
                        // the base folder.
                        staticTextAppearanceInfoDto.ImageImportPath = Path.Combine(tempPath, "HMI", "Lib", "ImportImage", importFileName);
                    }
                }
                staticTextAppearanceInfoDto.GraphId = GraphId;
                staticTextAppearanceInfoDto.StatusIndex = StatusIndex;
                staticTextAppearanceInfoDto.PictureOrigin = PictureOrigin.ToDto();
                staticTextAppearanceInfoDto.IsPngFile = IsPngFile;
            }
            // The version number is written on every save, whether or not the picture part was
            // filled.
            staticTextAppearanceInfoDto.Version = 1;
        }

        #endregion
    }
}
