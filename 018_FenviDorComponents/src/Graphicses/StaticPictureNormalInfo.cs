/*
 * Holds the settings of a static picture component, whose image comes either from a file (raw
 * bytes, optionally backed by an import path) or from a status of a graph in the project's graph
 * library. The object is a CSLA child: it is created with CreateAsChild, loaded from a DTO with
 * FetchAsChild, and written back with Save, which also copies externally imported files into the
 * project's import folder. Business rules check the image source, a 2048-pixel size limit and that
 * a referenced library graph exists. While the object is referenced by a project, a nested
 * reactive helper keeps IsAllPictures in step with the selected library graph status; when it is
 * unreferenced the helper is disposed and the flag returns to true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using StaticPictureNormal = FenviDor.Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Reference;
using FenviDor.Hmi.Services;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Services.Fs;
using Torvoto;
using ContinuousLinq.Reactive;

namespace FenviDor.Components.Graphicses
{
    [Serializable]
    public class StaticPictureNormalInfo : XmlModelBase<StaticPictureNormalInfo>, StaticPictureNormal.IStaticPictureNormalModel
    {
        /// <summary>
        /// Lazy cache built from ImageData. It is excluded from serialization and undo, so after
        /// either of those it is rebuilt on first read.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private PictureMetadata _pictureMetadata;

        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            private set { SetProperty(PositionProperty, value); }
        }

        public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);
        public GraphicsRotate Rotate
        {
            get { return GetProperty(RotateProperty); }
            private set { SetProperty(RotateProperty, value); }
        }

        public static readonly PropertyInfo<StaticPictureSizeZoomInfo> SizeZoomProperty = RegisterProperty<StaticPictureSizeZoomInfo>(c => c.SizeZoom, RelationshipTypes.Child);
        public StaticPictureSizeZoomInfo SizeZoom
        {
            get { return GetProperty(SizeZoomProperty); }
            private set { SetProperty(SizeZoomProperty, value); }
        }

        public static readonly PropertyInfo<StaticPictureAlphaColorInfo> AlphaColorProperty = RegisterProperty<StaticPictureAlphaColorInfo>(c => c.AlphaColor, RelationshipTypes.Child);
        public StaticPictureAlphaColorInfo AlphaColor
        {
            get { return GetProperty(AlphaColorProperty); }
            private set { SetProperty(AlphaColorProperty, value); }
        }

        public static readonly PropertyInfo<GraphicsShadow> ShadowProperty = RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);
        public GraphicsShadow Shadow
        {
            get { return GetProperty(ShadowProperty); }
            private set { SetProperty(ShadowProperty, value); }
        }

        /// <summary>
        /// Defaults to true. The nested helper sets it from the library graph, and Dispose and file
        /// loading reset it.
        /// </summary>
        public static readonly PropertyInfo<bool> IsAllPicturesProperty = RegisterProperty<bool>(c => c.IsAllPictures, "IsAllPictures", (bool)Boxes.True);
        public bool IsAllPictures
        {
            get { return GetProperty(IsAllPicturesProperty); }
            // LoadProperty plus an explicit change notification stores the value without CSLA's
            // SetProperty checks, yet bound views still see the change.
            private set
            {
                LoadProperty(IsAllPicturesProperty, value);
                OnPropertyChanged(IsAllPicturesProperty);
            }
        }

        public static readonly PropertyInfo<byte[]> ImageDataProperty = RegisterProperty<byte[]>(c => c.ImageData);
        public byte[] ImageData
        {
            get { return GetProperty(ImageDataProperty); }
            set { SetProperty(ImageDataProperty, value); }
        }

        public static readonly PropertyInfo<string> ImageImportPathProperty = RegisterProperty<string>(c => c.ImageImportPath);
        public string ImageImportPath
        {
            get { return GetProperty(ImageImportPathProperty); }
            set { SetProperty(ImageImportPathProperty, value); }
        }

        /// <summary>
        /// Readable only when PictureOrigin is File; any other origin throws
        /// InvalidOperationException. The first read parses ImageData and caches the result. The
        /// ImageData setter does not clear the cache, so the size rule calls RefreshMetadata to
        /// rebuild it.
        /// </summary>
        public PictureMetadata PictureMetadata
        {
            get
            {
                AssertFromFile();
                if (_pictureMetadata != null) { return _pictureMetadata; }
                _pictureMetadata = new PictureMetadata(ImageData);
                return _pictureMetadata;
            }
        }

        public static readonly PropertyInfo<Guid> GraphIdProperty = RegisterProperty<Guid>(c => c.GraphId);
        public Guid GraphId
        {
            get { return GetProperty(GraphIdProperty); }
            private set { SetProperty(GraphIdProperty, value); }
        }

        public static readonly PropertyInfo<int> StatusIndexProperty = RegisterProperty<int>(c => c.StatusIndex);
        public int StatusIndex
        {
            get { return GetProperty(StatusIndexProperty); }
            private set { SetProperty(StatusIndexProperty, value); }
        }

        public static readonly PropertyInfo<PictureOriginType> PictureOriginProperty = RegisterProperty<PictureOriginType>(c => c.PictureOrigin);
        public PictureOriginType PictureOrigin
        {
            get { return GetProperty(PictureOriginProperty); }
            private set { SetProperty(PictureOriginProperty, value); }
        }

        private StaticPictureNormalInfo()
        {
        }

        public static StaticPictureNormalInfo CreateAsChild()
        {
            return DataPortal.CreateChild<StaticPictureNormalInfo>();
        }

        protected override void Child_Create()
        {
            // Bypassing checks stops rules and notifications from running while the default
            // children are assigned.
            using (BypassPropertyChecks)
            {
                Position = GraphicsPosition.CreateAsChild();
                Rotate = GraphicsRotate.CreateAsChild();
                SizeZoom = StaticPictureSizeZoomInfo.CreateAsChild();
                AlphaColor = StaticPictureAlphaColorInfo.CreateAsChild();
                Shadow = GraphicsShadow.CreateAsChild();
                // -1 marks "no status selected"; RefreshStatusVectorGraphic treats any negative
                // index as no graph.
                StatusIndex = -1;
            }
            base.Child_Create();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Lambda
            BusinessRules.AddRule(new Lambda(PictureOriginProperty, t =>
            {
                // Fails when no image source was chosen. The Dependency rules below re-run the
                // other two rules whenever the origin changes.
                var target = t.Target as StaticPictureNormalInfo;
                if (target.PictureOrigin == PictureOriginType.None)
                    t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:请从文件或者图库导入图片。}"));
            }));
            // Lambda
            BusinessRules.AddRule(new Lambda(ImageDataProperty, t =>
            {
                var target = t.Target as StaticPictureNormalInfo;
                // The size limit applies only to file images. Library graphs skip it, which also
                // keeps the PictureMetadata getter from throwing.
                if (target.PictureOrigin != PictureOriginType.File) return;
                if (target.PictureMetadata == null) return;
                // The cache may hold metadata for an older ImageData, so it is rebuilt before the
                // size test. For example, 3000×100 fails because the width exceeds 2048, while
                // exactly 2048×2048 passes.
                target.RefreshMetadata();
                if (target.PictureMetadata?.RawWidth > 2048
                    || target.PictureMetadata?.RawHeight > 2048)
                {
                    t.AddErrorResult(ImageDataProperty, StringParser.Parse("${res:StaticPicture_SizeLimit}"));
                }
            }));
            // Lambda
            BusinessRules.AddRule(new Lambda(GraphIdProperty, c =>
            {
                var info = c.Target as StaticPictureNormalInfo;
                if (info == null) throw new ArgumentNullException(nameof(info));
                // The existence check needs ProjectContext services, so unreferenced objects are
                // skipped. OnReferenced and OnUnReferenced re-run this rule so the result follows
                // the reference state.
                if (!info.IsReferenced) return;
                if (info.PictureOrigin != PictureOriginType.GraphicsLibrary) return;
                // Two distinct errors are reported: no graph selected at all, and a selected id
                // that the project's graph library does not contain.
                if (info.GraphId.IsEmpty())
                {
                    c.AddErrorResult(GraphIdProperty, ICSharpCode.Core.StringParser.Parse("${res:请从图库选择一个图形}"));
                }
                else if (!info.ProjectContext.Services.ProjectGraphLibraryService.Exists(info.GraphId))
                {
                    c.AddErrorResult(GraphIdProperty, ICSharpCode.Core.StringParser.Parse("${res:引用的图形不存在}"));
                }
            }));
            //Dependency
            BusinessRules.AddRule(new Dependency(PictureOriginProperty, GraphIdProperty));
            //Dependency
            BusinessRules.AddRule(new Dependency(PictureOriginProperty, ImageDataProperty));
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // The GraphId rule is re-checked now that ProjectContext is available. The helper is
            // created only here because its constructor rejects a model without a ProjectContext.
            BusinessRules.CheckRules(GraphIdProperty);
            _isAllPicturesLogic = new IsAllPicturesLogic(this);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            BusinessRules.CheckRules(GraphIdProperty);
            // Dispose sets IsAllPictures back to true before the helper is dropped.
            _isAllPicturesLogic.Dispose();
            _isAllPicturesLogic = null;
        }
        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Records GraphId as a graphics-library reference that depends on PictureOrigin.
            referenceRelations.Add(new ReferenceRelationInfo(GraphIdProperty, PictureOriginProperty, ReferenceTypes.GraphicsLib));
        }

        [NonSerialized]
        [NotUndoable]
        private IsAllPicturesLogic _isAllPicturesLogic;
        /// <summary>
        /// Watches the model's GraphId, StatusIndex and PictureOrigin, resolves the matching
        /// observable status graphic from the project graph library, and copies that graphic's
        /// IsAllPictures flag onto the model.
        /// </summary>
        public class IsAllPicturesLogic : ReactiveObject, IDisposable
        {
            static IsAllPicturesLogic()
            {
                // Dependencies are registered once per type. Changes to any of the three model
                // properties re-resolve StatusVectorGraphic, and changes to the resolved graphic's
                // IsAllPictures are pushed back to the model.
                var dependsOn = Register<IsAllPicturesLogic>();
                dependsOn
                    .Call(t => t.RefreshStatusVectorGraphic())
                    .OnChanged(t => t.Model.GraphId)
                    .OnChanged(t => t.Model.StatusIndex)
                    .OnChanged(t => t.Model.PictureOrigin);

                dependsOn
                    .Call(t => t.OnStatusVectorGraphic())
                    .OnChanged(t => t.StatusVectorGraphic.IsAllPictures);
            }

            /// <summary>
            /// While true, RefreshStatusVectorGraphic does nothing, so several property changes can
            /// be batched into a single lookup.
            /// </summary>
            private bool _suprressing;
            /// <summary>
            /// Once set, both callbacks ignore further notifications, and a second Dispose throws.
            /// </summary>
            private bool _disposed;

            public StaticPictureNormalInfo Model
            {
                get { return _model; }
                private set
                {
                    if (value == _model) return;
                    _model = value;
                    OnPropertyChanged(() => Model);
                }
            }

            public IObservableStatusVectorGraphic StatusVectorGraphic
            {
                get { return _statusVectorGraphic; }
                private set
                {
                    if (value == _statusVectorGraphic) return;
                    _statusVectorGraphic = value;
                    OnPropertyChanged(() => StatusVectorGraphic);
                }
            }

            private IObservableStatusVectorGraphic _statusVectorGraphic;
            private StaticPictureNormalInfo _model;

            public IsAllPicturesLogic([NotNull] StaticPictureNormalInfo staticPictureNormalInfo)
            {
                if (staticPictureNormalInfo == null) throw new ArgumentNullException(nameof(staticPictureNormalInfo));
                if (staticPictureNormalInfo.ProjectContext == null) throw new ArgumentException("ProjectContext is null", nameof(staticPictureNormalInfo));
                // Setting Model inside Begin/End suppresses the change-driven refresh, and End
                // then performs exactly one lookup with the fully assigned model.
                Begin();
                Model = staticPictureNormalInfo;
                End();
            }
            private void OnStatusVectorGraphic()
            {
                if (_disposed) return;
                // A missing graphic counts as false here, whereas Dispose resets the flag to true.
                Model.IsAllPictures = StatusVectorGraphic != null && StatusVectorGraphic.IsAllPictures;
            }

            private void RefreshStatusVectorGraphic()
            {
                if (_suprressing || _disposed) return;
                // Only a library origin with a non-empty GraphId and a non-negative StatusIndex
                // resolves a graphic. For example, GraphicsLibrary with StatusIndex -1 gives null.
                if (Model.PictureOrigin != PictureOriginType.GraphicsLibrary || Model.GraphId.IsEmpty() || Model.StatusIndex < 0)
                {
                    StatusVectorGraphic = null;
                    return;
                }

                StatusVectorGraphic = Model.ProjectContext.Services.ProjectGraphLibraryService.GetObservableStatusVectorGraphic(Model.GraphId, Model.StatusIndex);
            }


            public void Dispose()
            {
                if (_disposed) throw new ObjectDisposedException(nameof(IsAllPicturesLogic));
                Model.IsAllPictures = true;
                _disposed = true;
            }

            /// <summary>
            /// Begin and End must be paired. End clears suppression and immediately refreshes, so
            /// the lookup sees every value set in between.
            /// </summary>
            public void Begin()
            {
                _suprressing = true;
            }

            public void End()
            {
                _suprressing = false;
                RefreshStatusVectorGraphic();
            }
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // GraphId counts only for library pictures, and the base class decides for all other
            // properties.
            if (property == GraphIdProperty) return PictureOrigin == PictureOriginType.GraphicsLibrary;
            return base.IsPropertyEffective(property);
        }

        private void AssertFromFile()
        {
            if (PictureOrigin != PictureOriginType.File) throw new InvalidOperationException("图片来源不是文件。");
        }

        private void RefreshMetadata()
        {
            // A null ImageData clears the cache, so the size rule's null check then skips the
            // limit test.
            if (ImageData == null)
            {
                _pictureMetadata = null;
                return;
            }
            _pictureMetadata = new PictureMetadata(ImageData);
        }

        public void LoadFromFile(string fileName, byte[] imageData)
        {
            // ImageData is set before the origin changes, so its rule may run while the origin is
            // not yet File. Setting PictureOrigin in LoadedFromStream re-runs it through the
            // Dependency rule.
            ImageImportPath = fileName;
            ImageData = imageData;
            LoadedFromStream();
        }

        public void Load(Stream stream)
        {
            // Stream images get no import path, so Save embeds their bytes directly in the DTO.
            ImageData = stream.ReadAllBytes();
            LoadedFromStream();
        }

        private void LoadedFromStream()
        {
            // Switching to File re-runs the GraphId and ImageData rules and triggers the helper's
            // refresh, which clears StatusVectorGraphic because the origin is no longer a library.
            PictureOrigin = PictureOriginType.File;
            IsAllPictures = true;
            SizeZoom.IsFixLatitudeScale = false;
            AlphaColor.Reset();
        }

        internal void LoadFromGraphLib(Guid id, int statusId)
        {
            // ImageData is cleared so a library picture carries no file bytes. PictureOrigin is
            // set before the Begin/End block, so its own change already produces one refresh.
            PictureOrigin = PictureOriginType.GraphicsLibrary;
            ImageData = null;
            // Wrapping both assignments ensures the library is queried once for the new GraphId
            // and StatusIndex pair instead of once with a mismatched intermediate pair.
            if (_isAllPicturesLogic != null) _isAllPicturesLogic.Begin();
            GraphId = id;
            StatusIndex = statusId;
            if (_isAllPicturesLogic != null) _isAllPicturesLogic.End();
            SizeZoom.IsFixLatitudeScale = false;
            AlphaColor.Reset();
            // IsAllPictures is read only after End, once the lookup for the new graph and status
            // has run.
            if (!IsAllPictures)
            {
                // 如果是区域图片，那么旋转重置一下吧。
                Rotate.Angle = 0;
                Rotate.RotatePosition = RotatePositionType.Center;
            }
        }

        public static StaticPictureNormalInfo FetchAsChild(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            return DataPortal.FetchChild<StaticPictureNormalInfo>(staticPictureNormalInfoDto);
        }

        [UsedImplicitly, Obfuscation]
        private void Child_Fetch(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            if (staticPictureNormalInfoDto == null) throw new ArgumentNullException(nameof(staticPictureNormalInfoDto));
            // DTOs written before Version 1 are normalized: coordinates below -1 are clamped, so X
            // = -5 becomes -1.
            if (staticPictureNormalInfoDto.Version < 1)
            {
                if (staticPictureNormalInfoDto.Position.X < -1)
                    staticPictureNormalInfoDto.Position.X = -1;
                if (staticPictureNormalInfoDto.Position.Y < -1)
                    staticPictureNormalInfoDto.Position.Y = -1;
            }
            // Rules and notifications stay off while state is restored. Children missing from the
            // DTO keep their current values.
            using (BypassPropertyChecks)
            {
                if (staticPictureNormalInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(staticPictureNormalInfoDto.Position);
                }
                if (staticPictureNormalInfoDto.Rotate != null)
                {
                    Rotate = FenviDor.Components.GraphicsRotate.FetchAsChild(staticPictureNormalInfoDto.Rotate);
                }
                if (staticPictureNormalInfoDto.SizeZoom != null)
                {
                    SizeZoom = StaticPictureSizeZoomInfo.FetchAsChild(staticPictureNormalInfoDto.SizeZoom);
                }
                if (staticPictureNormalInfoDto.AlphaColor != null)
                {
                    AlphaColor = StaticPictureAlphaColorInfo.FetchAsChild(staticPictureNormalInfoDto.AlphaColor);
                }
                if (staticPictureNormalInfoDto.Shadow != null)
                {
                    Shadow = GraphicsShadow.FetchAsChild(staticPictureNormalInfoDto.Shadow);
                }
                ImageImportPath = staticPictureNormalInfoDto.ImageImportPath;
                // With an import path, the bytes are re-read from disk rather than taken from the
                // DTO. Without one, the embedded ImageData is used.
                if (!string.IsNullOrEmpty(ImageImportPath))
                {
                    var currentProjectHomeDir = string.Empty;
                    // Without an open project, the temporary project directory serves as the base.
                    if (HmiServices.ProjectService.CurrentProject == null)
                        currentProjectHomeDir = DAL.DALInit.TempProjectDir;
                    else
                        currentProjectHomeDir = HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                    // A missing file, or a path that does not contain the project directory as a
                    // substring, is redirected to the project's HMI\Lib\ImportImage folder with
                    // the same file name. For example, a path to a.png outside the project becomes
                    // <project>\HMI\Lib\ImportImage\a.png.
                    if (!File.Exists(ImageImportPath) || !ImageImportPath.Contains(currentProjectHomeDir))
                    {
                        var imageImportName = Path.GetFileName(ImageImportPath);
                        var currentProjectDir = currentProjectHomeDir;
                        ImageImportPath = Path.Combine(currentProjectDir, "HMI", "Lib", "ImportImage", imageImportName);
                    }
                    // If the redirected file does not exist either, ImageData is left unassigned.
                    if (File.Exists(ImageImportPath))
                    {
                        ImageData = File.ReadAllBytes(ImageImportPath);
                    }
                }
                else
                {
                    ImageData = staticPictureNormalInfoDto.ImageData;
                }
                GraphId = staticPictureNormalInfoDto.GraphId;
                StatusIndex = staticPictureNormalInfoDto.StatusIndex;
                // The origin is restored last, within the same bypass block as the other fields.
                PictureOrigin = PictureOriginTypeExtension.FromDto(staticPictureNormalInfoDto.PictureOrigin);
            }
        }

        public void Save(StaticPictureNormalInfoDto staticPictureNormalInfoDto)
        {
            if (staticPictureNormalInfoDto == null) throw new ArgumentNullException(nameof(staticPictureNormalInfoDto));
            // Existing child DTOs are reused and missing ones are created. Children that are null
            // on this object leave the DTO's children untouched.
            if (Position != null)
            {
                if (staticPictureNormalInfoDto.Position == null) staticPictureNormalInfoDto.Position = new GraphicsPositionDto();
                Position.Save(staticPictureNormalInfoDto.Position);
            }
            if (Rotate != null)
            {
                if (staticPictureNormalInfoDto.Rotate == null) staticPictureNormalInfoDto.Rotate = new GraphicsRotateDto();
                Rotate.Save(staticPictureNormalInfoDto.Rotate);
            }
            if (SizeZoom != null)
            {
                if (staticPictureNormalInfoDto.SizeZoom == null) staticPictureNormalInfoDto.SizeZoom = new StaticPictureSizeZoomInfoDto();
                SizeZoom.Save(staticPictureNormalInfoDto.SizeZoom);
            }
            if (AlphaColor != null)
            {
                if (staticPictureNormalInfoDto.AlphaColor == null) staticPictureNormalInfoDto.AlphaColor = new StaticPictureAlphaColorInfoDto();
                AlphaColor.Save(staticPictureNormalInfoDto.AlphaColor);
            }
            if (Shadow != null)
            {
                if (staticPictureNormalInfoDto.Shadow == null) staticPictureNormalInfoDto.Shadow = new GraphicsShadowDto();
                Shadow.Save(staticPictureNormalInfoDto.Shadow);
            }
            staticPictureNormalInfoDto.ImageImportPath = ImageImportPath;
            // Bytes are embedded only when there is no import path. Otherwise the image is stored
            // by reference and reloaded from the file in Child_Fetch.
            if (string.IsNullOrEmpty(staticPictureNormalInfoDto.ImageImportPath))
            {
                staticPictureNormalInfoDto.ImageData = ImageData;
            }
            if (!string.IsNullOrEmpty(staticPictureNormalInfoDto.ImageImportPath))
            {
                var currentProjectDir = HmiServices.ProjectService.CurrentProject == null
                    ? DAL.DALInit.TempProjectDir
                    : (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
                // An external import file is copied into the project's ImportImage folder so the
                // project stays self-contained. A file already inside the project directory is
                // kept as is.
                if (!staticPictureNormalInfoDto.ImageImportPath.Contains(currentProjectDir))
                {
                    var imageImportName = Path.GetFileName(staticPictureNormalInfoDto.ImageImportPath);
                    var projectImageImportFullName = Path.Combine(currentProjectDir, "HMI", "Lib", "ImportImage", imageImportName);
                    var projectImageImportDir = Path.Combine(currentProjectDir, "HMI", "Lib", "ImportImage");
                    if (!Directory.Exists(projectImageImportDir)) Directory.CreateDirectory(projectImageImportDir);
                    var index = 1;
                    // If a file with the same name but different content already exists, numbered
                    // names are tried until a free or identical-content file is found. For
                    // example, logo.png becomes logo_1.png, then logo_2.png. When ImageData is
                    // null the loop is skipped and the plain name is used.
                    while (ImageData != null && File.Exists(projectImageImportFullName) && !File.ReadAllBytes(projectImageImportFullName).SequenceEqual(ImageData))
                    {
                        imageImportName = Path.GetFileNameWithoutExtension(staticPictureNormalInfoDto.ImageImportPath) + "_" + index++ + Path.GetExtension(staticPictureNormalInfoDto.ImageImportPath);
                        projectImageImportFullName = Path.Combine(projectImageImportDir, imageImportName);
                    }
                    // An existing file here has either identical bytes or is the unverified name
                    // used when ImageData is null, so it is reused rather than overwritten.
                    if (!File.Exists(projectImageImportFullName))
                    {
                        File.Copy(staticPictureNormalInfoDto.ImageImportPath, projectImageImportFullName);
                    }
                    staticPictureNormalInfoDto.ImageImportPath = Path.Combine(currentProjectDir, "HMI", "Lib", "ImportImage", imageImportName);
                }
            }
            staticPictureNormalInfoDto.GraphId = GraphId;
            staticPictureNormalInfoDto.StatusIndex = StatusIndex;
            staticPictureNormalInfoDto.PictureOrigin = PictureOrigin.ToDto();
            // Version 1 marks the DTO as already normalized, so Child_Fetch skips the position
            // clamp on the next load.
            staticPictureNormalInfoDto.Version = 1;
        }
    }
}
