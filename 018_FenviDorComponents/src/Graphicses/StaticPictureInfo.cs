/*
 * Models a static picture on an HMI drawing canvas as a CSLA child business object with three
 * child parts: picture settings, display settings and a dynamic-graph binding. Instances are
 * created empty through CreateAsChild or rebuilt from a DTO through FetchAsChild. Save writes the
 * same parts back into a DTO and stamps a format version that Child_Fetch reads to decide a
 * one-time correction. For the designer, the class maps model properties to WPF dependency
 * properties, converts values both ways and builds the root XAML node of the view. Pictures come
 * either from an image file copied into the project or from a graphics library, and both paths
 * then apply the rotation rule in CheckRotate.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;

using System.Text;
using System.Windows;


using System.Xml.Linq;
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Shapes = FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;
using FenviDor.Hmi.Components.Graphicses.StaticPicture.StaticPictureNormal;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using System.Reflection;
using Torvoto.Annotations;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    ///     静态图片信息
    /// </summary>
    [Serializable]
    [Torvoto.Obdetor.Commons.Windows.ResourceKey("静态图片")]
    public class StaticPictureInfo :
        VectorComponentBase<StaticPictureInfo>, IStaticPictureModel
    {
        #region Properties and Fields

        /// <summary>
        /// Namespace of the custom shape types; used for the root element, its prefixed namespace
        /// declaration and the attributes that GetXamlAttributeName qualifies.
        /// </summary>
        private static readonly XNamespace ShapesXmlNamespace = "http://schemas.studio.example/xaml/presentation";

        /// <summary>
        /// Declared as the default xmlns on the root node, so unqualified attributes such as Width
        /// or Canvas.Left resolve to standard WPF properties.
        /// </summary>
        private const string WpfPresentationXmlNamespace = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// NormalInfo
        /// </summary>
        public static readonly PropertyInfo<StaticPictureNormalInfo> NormalInfoProperty =
            RegisterProperty<StaticPictureNormalInfo>(c => c.NormalInfo, RelationshipTypes.Child);

        /// <summary>
        /// DisplaySetting
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplaySetting, RelationshipTypes.Child);

        /// <summary>
        /// DynamicGraphInfo
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        /// Identifies this component as a static picture to code that switches on graphic type.
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.StaticPicture;

        /// <summary>
        /// Holds position, rotation, shadow, size zoom and the picture source; most designer
        /// properties read and write through it, so it must be set before they are used.
        /// </summary>
        public StaticPictureNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            // Private setter: only Child_Create and Child_Fetch replace this child.
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// Exposes the same object as NormalInfo through its interface type.
        /// </summary>
        public IStaticPictureNormalModel StaticPictureNormal => NormalInfo;

        public IDynamicGraphModel DynamicGraph => DynamicGraphInfo;

        /// <summary>
        /// Explicit implementation so the interface sees the model type while callers of the class
        /// get DisplaySettingInfo.
        /// </summary>
        IDisplaySettingModel IStaticPictureModel.DisplaySetting => DisplaySetting;

        public DisplaySettingInfo DisplaySetting
        {
            get { return GetProperty(DisplaySettingProperty); }
            set { SetProperty(DisplaySettingProperty, value); }
        }

        /// <summary>
        /// Stays null for graph library components and for DTOs that carry no dynamic graph data,
        /// so every use checks for null.
        /// </summary>
        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        /// <summary>
        /// Delegates to NormalInfo, so reading it throws if NormalInfo is null.
        /// </summary>
        public override IEditableGraphicsPosition Position => NormalInfo.Position;

        /// <summary>
        /// The view type name also becomes the root element name in GetViewXamlNode.
        /// </summary>
        public override Type ViewType => typeof(Shapes.StaticPicture);

        #endregion

        #region CSLA 核心方法

        /// <summary>
        /// Goes through the CSLA data portal, which runs Child_Create and marks the object as a new
        /// child.
        /// </summary>
        public static StaticPictureInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<StaticPictureInfo>(componentId);
        }

        /// <summary>
        /// Graph library components get only NormalInfo; DisplaySetting and DynamicGraphInfo stay
        /// null, which is why later members check those two for null.
        /// </summary>
        protected override void Child_Create()
        {
            // Sets the children without running authorization or business rules while the object
            // is being built.
            using (BypassPropertyChecks)
            {
                NormalInfo = StaticPictureNormalInfo.CreateAsChild();
                if (!IsGraphLibraryComponent)
                {
                    DisplaySetting = DisplaySettingInfo.CreateAsChild();
                    DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                }
            }
            // Called after the children exist, so base creation work can already reach them.
            base.Child_Create();
        }

        protected override XElement GetViewXamlNode()
        {
            // Builds the root element in the shapes namespace, declares the fsSharps prefix for
            // that namespace and makes the WPF namespace the default.
            return new XElement(ShapesXmlNamespace + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps",
                    ShapesXmlNamespace.NamespaceName),
                new XAttribute("xmlns", WpfPresentationXmlNamespace));
        }

        /// <summary>
        /// Lock, rotation and shadow attributes belong to types in the shapes namespace, so they
        /// are qualified with it; all other attributes keep the base name.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty)
                || (relation.UIProperty.OwnerType == typeof(ShapeRotate)
                    || relation.UIProperty.OwnerType == typeof(ShapeShadow)))
            {
                return ShapesXmlNamespace + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Each entry pairs a model property with the dependency property it drives on the view;
        /// these pairs are the relations later passed to SetUIPropertyValue and GetUIPropertyValue.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty,
                FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty,
                FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty,
                System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty,
                System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.AngleProperty,
                ShapeRotate.AngleProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsRotate.RotatePositionProperty,
                ShapeRotate.RotatePositionProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.UseShadowProperty,
                ShapeShadow.UseShadowProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowColorProperty,
                ShapeShadow.ShadowColorProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowXProperty,
                ShapeShadow.ShadowXProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsShadow.ShadowYProperty,
                ShapeShadow.ShadowYProperty, true));
            relations.Add(new UIPropertyRelation(StaticPictureNormalInfo.IsAllPicturesProperty,
                Shapes.StaticPicture.IsAllPicturesProperty));
            relations.Add(new UIPropertyRelation(StaticPictureSizeZoomInfo.IsFixLatitudeScaleProperty,
                Shapes.StaticPicture.IsFixLatitudeScaleProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));
            // Base relations are added after this type's own ones.
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Position values are matched by model property and the rest by UI property. Every value
        /// is turned into a string and parsed again, so both strings and boxed numbers are
        /// accepted; a null value throws, and text that does not parse throws a FormatException.
        /// Doubles are parsed with the current culture.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.WidthProperty))
            {
                NormalInfo.Position.Width = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.HeightProperty))
            {
                NormalInfo.Position.Height = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.XProperty))
            {
                NormalInfo.Position.X = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.YProperty))
            {
                NormalInfo.Position.Y = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeRotate.AngleProperty))
            {
                NormalInfo.Rotate.Angle = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeRotate.RotatePositionProperty))
            {
                // Enum.Parse accepts either the member name or its numeric value as text.
                NormalInfo.Rotate.RotatePosition = (RotatePositionType)Enum.Parse(typeof(RotatePositionType),
                    value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeShadow.UseShadowProperty))
            {
                NormalInfo.Shadow.UseShadow = bool.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowColorProperty))
            {
                // The colour is stored as text, exactly as ToString renders it.
                NormalInfo.Shadow.ShadowColor = value.ToString();
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowXProperty))
            {
                NormalInfo.Shadow.ShadowX = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowYProperty))
            {
                NormalInfo.Shadow.ShadowY = double.Parse(value.ToString());
            }
            else if (ReferenceEquals(relation.UIProperty, Shapes.StaticPicture.IsFixLatitudeScaleProperty))
            {
            }
            else if (ReferenceEquals(relation.UIProperty, Shapes.StaticPicture.IsAllPicturesProperty))
            {
            }
            else if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
            {
                NormalInfo.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                // Relations not handled above fall through to the base class.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue and returns boxed values read from NormalInfo and its parts;
        /// unmatched relations go to the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.WidthProperty))
            {
                return NormalInfo.Position.Width;
            }
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.HeightProperty))
            {
                return NormalInfo.Position.Height;
            }
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.XProperty))
            {
                return NormalInfo.Position.X;
            }
            if (ReferenceEquals(relation.ModelProperty, GraphicsPosition.YProperty))
            {
                return NormalInfo.Position.Y;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeRotate.AngleProperty))
            {
                return NormalInfo.Rotate.Angle;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeRotate.RotatePositionProperty))
            {
                return NormalInfo.Rotate.RotatePosition;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeShadow.UseShadowProperty))
            {
                return NormalInfo.Shadow.UseShadow;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowColorProperty))
            {
                return NormalInfo.Shadow.ShadowColor;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowXProperty))
            {
                return NormalInfo.Shadow.ShadowX;
            }
            if (ReferenceEquals(relation.UIProperty, ShapeShadow.ShadowYProperty))
            {
                return NormalInfo.Shadow.ShadowY;
            }
            if (ReferenceEquals(relation.UIProperty, Shapes.StaticPicture.IsAllPicturesProperty))
            {
                return NormalInfo.IsAllPictures;
            }
            if (ReferenceEquals(relation.UIProperty, Shapes.StaticPicture.IsFixLatitudeScaleProperty))
            {
                // The value is read from the SizeZoom part of NormalInfo, which owns the
                // registered IsFixLatitudeScale property.
                return NormalInfo.SizeZoom.IsFixLatitudeScale;
            }
            if (ReferenceEquals(relation.UIProperty, DesignTimeProperties.IsLockedProperty))
            {
                return NormalInfo.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Builds a summary of the name, the optional control address and the geometry. Example: a
        /// name of "P1", dynamic graph on with abbreviation "A", X 10, Y 20, size 50 by 40 and
        /// angle 0 gives "P1: [A,10,20,50,40,0]".
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(ComponentNameWithId);
            stringBuilder.Append(": [");
            if (DynamicGraphInfo != null && DynamicGraphInfo.UseDynamicGraph)
            {
                // The address is included only while the dynamic graph is switched on.
                stringBuilder.AppendFormat("{0},", DynamicGraphInfo.ControlAddress.Abbreviation);
            }

            if (NormalInfo != null)
            {
                stringBuilder.AppendFormat("{0},{1},{2},{3},{4}]", NormalInfo.Position.X, NormalInfo.Position.Y,
                    NormalInfo.Position.Width, NormalInfo.Position.Height, NormalInfo.Rotate.Angle);
            }

            DisplayName = stringBuilder.ToString();
        }

        /// <summary>
        /// Refreshes the display name and icon when a change comes from the position, rotation or
        /// control address objects, or when the changed property has one of the listed names.
        /// Property names are compared as text, so a matching name from any child also triggers a
        /// refresh.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // Base handling runs first, before the display name is refreshed.
            base.OnChildChanged(e);
            // 更新DisplayName
            if (NormalInfo != null)
            {
                if (Equals(e.ChildObject, NormalInfo.Position) || Equals(e.ChildObject, NormalInfo.Rotate)
                    || (DynamicGraphInfo != null && Equals(e.ChildObject, DynamicGraphInfo.ControlAddress))
                    || e.PropertyChangedArgs != null
                    && (e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.UseDynamicGraphProperty.Name
                    || e.PropertyChangedArgs.PropertyName == DynamicGraphInfo.ControlAddressProperty.Name
                    || e.PropertyChangedArgs.PropertyName == ArcNormalInfo.PositionProperty.Name
                    || e.PropertyChangedArgs.PropertyName == ArcNormalInfo.RotateProperty.Name))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// Copies the image into the project's HMI/Lib/ImportImage folder, creating the folder if
        /// needed, and then loads the copy. A file with the same name and identical bytes is
        /// reused. If the name exists with different bytes, a GUID is inserted before the
        /// extension, for example "logo.png" becomes "logo" followed by a new GUID and ".png", so
        /// the existing file is not overwritten.
        /// </summary>
        public void LoadFromFile(string fileName)
        {
            var imagePath = Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,
                "HMI", "Lib", "ImportImage");

            if (!Directory.Exists(imagePath))
            {
                Directory.CreateDirectory(imagePath);
            }

            //是否存在同名文件
            var justName = Path.GetFileName(fileName);
            var newFileName = Path.Combine(imagePath, justName);
            byte[] content = null;

            if (!File.Exists(newFileName))
            {
                File.Copy(fileName, newFileName);
                content = File.ReadAllBytes(newFileName);
            }
            else
            {
                var selfContent = File.ReadAllBytes(fileName);
                var sameContent = File.ReadAllBytes(newFileName);

                // Compares the two byte arrays element by element; equal content means the
                // existing copy can be used.
                if (selfContent.SequenceEqual(sameContent)) //完全一样的内容，直接使用不用再次拷贝了
                {
                    content = selfContent;
                }
                else
                {
                    var name = Path.GetFileNameWithoutExtension(fileName);
                    var extension = Path.GetExtension(fileName);
                    justName = name + Guid.NewGuid() + extension;
                    newFileName = Path.Combine(imagePath, justName);

                    File.Copy(fileName, newFileName);
                    content = File.ReadAllBytes(newFileName);
                }
            }

            // NormalInfo receives the path of the copy inside the project, not the source path,
            // together with the bytes already read.
            NormalInfo.LoadFromFile(newFileName, content);

            // Runs after loading, because the loaded picture decides whether rotation control is
            // kept.
            CheckRotate();
        }

        public void LoadFromGraphLib(Guid id, int statusId)
        {
            NormalInfo.LoadFromGraphLib(id, statusId);
            CheckRotate();
        }

        /// <summary>
        /// Rotation control through the dynamic graph is kept only when IsAllPictures is set;
        /// otherwise it is switched off. Nothing happens when there is no DynamicGraphInfo.
        /// </summary>
        private void CheckRotate()
        {
            if (!NormalInfo.IsAllPictures && DynamicGraphInfo != null && DynamicGraphInfo.IsControlRotate)
            {
                DynamicGraphInfo.IsControlRotate = false;
            }
        }

        protected override void UpdateIconKeyCore()
        {
            // Every static picture uses the same icon key, whatever its state.
            IconKey = "Icon.FenviDor.StaticPicture";
        }

        /// <summary>
        /// The data portal passes the DTO to the private Child_Fetch, which it finds by reflection.
        /// </summary>
        public static StaticPictureInfo FetchAsChild(StaticPictureInfoDto staticPictureInfoDto)
        {
            return DataPortal.FetchChild<StaticPictureInfo>(staticPictureInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(StaticPictureInfoDto staticPictureInfoDto)
        {
            if (staticPictureInfoDto == null)
            {
                throw new ArgumentNullException(nameof(staticPictureInfoDto));
            }

            // Data saved before versioning has Version 0. For such data, a picture taken from the
            // graphics library loses rotation control, the same rule CheckRotate enforces. The
            // change is written into the caller's DTO before the children are fetched from it.
            if (staticPictureInfoDto.Version < 1 //版本为默认值0
                && staticPictureInfoDto.NormalInfo != null
                && staticPictureInfoDto.NormalInfo.PictureOrigin == PictureOriginTypeDto.GraphicsLibrary //使用动态图片
                && staticPictureInfoDto.DynamicGraphInfo != null
                && staticPictureInfoDto.DynamicGraphInfo.IsControlRotate) //同时控制旋转
            {
                //动态图片禁用控制旋转
                staticPictureInfoDto.DynamicGraphInfo.IsControlRotate = false;
            }

            // Each child is fetched only when the DTO carries it, so missing parts stay null, as
            // with a graph library component.
            using (BypassPropertyChecks)
            {
                if (staticPictureInfoDto.NormalInfo != null)
                {
                    NormalInfo = StaticPictureNormalInfo.FetchAsChild(staticPictureInfoDto.NormalInfo);
                }

                if (staticPictureInfoDto.DisplaySetting != null)
                {
                    DisplaySetting = DisplaySettingInfo.FetchAsChild(staticPictureInfoDto.DisplaySetting);
                }

                if (staticPictureInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(staticPictureInfoDto.DynamicGraphInfo);
                }
            }

            // Base fetching runs after the children are set.
            base.Child_Fetch(staticPictureInfoDto);
        }

        /// <summary>
        /// Fills the caller's DTO in place and returns the same instance. Missing child DTOs are
        /// created first; children that are null on the model leave the DTO's matching parts
        /// untouched.
        /// </summary>
        public StaticPictureInfoDto Save(StaticPictureInfoDto staticPictureInfoDto)
        {
            if (staticPictureInfoDto == null)
            {
                throw new ArgumentNullException(nameof(staticPictureInfoDto));
            }

            if (NormalInfo != null)
            {
                // 如果为空,创建DTO的默认对象
                if (staticPictureInfoDto.NormalInfo == null)
                {
                    staticPictureInfoDto.NormalInfo = new StaticPictureNormalInfoDto();
                }

                NormalInfo.Save(staticPictureInfoDto.NormalInfo);
            }

            if (DisplaySetting != null)
            {
                // 如果为空,创建DTO的默认对象
                if (staticPictureInfoDto.DisplaySetting == null)
                {
                    staticPictureInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                }

                DisplaySetting.Save(staticPictureInfoDto.DisplaySetting);
            }

            if (DynamicGraphInfo != null)
            {
                // 如果为空,创建DTO的默认对象
                if (staticPictureInfoDto.DynamicGraphInfo == null)
                {
                    staticPictureInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
                }

                DynamicGraphInfo.Save(staticPictureInfoDto.DynamicGraphInfo);
            }

            // Stamping version 1 keeps Child_Fetch from applying the version 0 rotation correction
            // to this data again.
            staticPictureInfoDto.Version = 1;

            // Base data is written after the children.
            base.Save(staticPictureInfoDto);
            return staticPictureInfoDto;
        }

        /// <summary>
        /// A native routine works out the rectangle from the position bounds and draw parameters
        /// built from the rotation, so the rotation angle affects the bounds that are returned.
        /// </summary>
        public override Rect GetBoundsRelativeToParentExcludeBorder()
        {
            Rect destRect = NativeMethods.FGLGetDstRect(Position.GetBounds(),
                ComponentUtils.GetDrawPrm(this.NormalInfo.Rotate));
            
            return destRect;
        }

        #endregion
    }
}
