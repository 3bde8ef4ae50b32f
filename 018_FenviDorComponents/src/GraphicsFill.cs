/*
 * Describes how the inside of a graphic is painted: whether fill is used, whether it may be
 * changed, the foreground and background colours as strings, fill type, gradient direction and
 * kind, and a texture reference. The private constructor forces callers to use the factories.
 * CreateAsChild creates through the CSLA child data portal, either with built-in defaults or
 * copied from an IFill. FetchAsChild loads from a GraphicsFillDto, and Save writes all eight
 * stored properties back into one. TextureIndex is not stored; it is derived from TextureUri
 * through TextureCollection.
 */
using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components;
using FenviDor.Model;
using FenviDor.Hmi.Graphic;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Components.Graphicses;

namespace FenviDor.Components
{
    /// <summary>
    ///     图形填充类
    /// </summary>
    [Serializable]
    public class GraphicsFill : XmlModelBase<GraphicsFill>, IGraphicsFillModel
    {
        #region Property

        /// <summary>
        ///     使用填充色
        /// </summary>
        public static readonly PropertyInfo<bool> UseFillProperty = RegisterProperty<bool>(c => c.UseFill);

        /// <summary>
        ///     使用填充色
        /// </summary>
        public bool UseFill
        {
            get { return GetProperty(UseFillProperty); }
            set { SetProperty(UseFillProperty, value); }
        }

        /// <summary>
        ///     属性
        /// </summary>
        public static readonly PropertyInfo<bool> FillCanChangedProperty =
            RegisterProperty<bool>(c => c.FillCanChanged);

        /// <summary>
        ///     属性
        /// </summary>
        public bool FillCanChanged
        {
            get { return GetProperty(FillCanChangedProperty); }
            set { SetProperty(FillCanChangedProperty, value); }
        }

        /// <summary>
        ///     主体色
        /// </summary>
        public static readonly PropertyInfo<string> ForegroundFillColorProperty =
            RegisterProperty<string>(c => c.ForegroundFillColor);

        /// <summary>
        ///     主体色
        /// </summary>
        public string ForegroundFillColor
        {
            get { return GetProperty(ForegroundFillColorProperty); }
            set { SetProperty(ForegroundFillColorProperty, value); }
        }

        /// <summary>
        ///     背景色
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundFillColorProperty =
            RegisterProperty<string>(c => c.BackgroundFillColor);

        /// <summary>
        ///     背景色
        /// </summary>
        public string BackgroundFillColor
        {
            get { return GetProperty(BackgroundFillColorProperty); }
            set { SetProperty(BackgroundFillColorProperty, value); }
        }


        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<BackgroundFillType> FillTypeProperty =
            RegisterProperty<BackgroundFillType>(c => c.FillType);

        /// <summary>
        /// 属性
        /// </summary>
        public BackgroundFillType FillType
        {
            get { return GetProperty(FillTypeProperty); }
            set { SetProperty(FillTypeProperty, value); }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<GradientOrientationType> GradientOrientationProperty =
            RegisterProperty<GradientOrientationType>(c => c.GradientOrientation);

        /// <summary>
        /// 属性
        /// </summary>
        public GradientOrientationType GradientOrientation
        {
            get { return GetProperty(GradientOrientationProperty); }
            set { SetProperty(GradientOrientationProperty, value); }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<GradientType> GradientTypeProperty =
            RegisterProperty<GradientType>(c => c.GradientType);

        /// <summary>
        /// 属性
        /// </summary>
        public GradientType GradientType
        {
            get { return GetProperty(GradientTypeProperty); }
            set { SetProperty(GradientTypeProperty, value); }
        }

        /// <summary>
        /// 属性
        /// </summary>
        public static readonly PropertyInfo<string> TextureUriProperty =
            RegisterProperty<string>(c => c.TextureUri);

        /// <summary>
        /// 属性
        /// </summary>
        public string TextureUri
        {
            get { return GetProperty(TextureUriProperty); }
            set { SetProperty(TextureUriProperty, value); }
        }

        /// <summary>
        /// 纹理索引
        /// </summary>
        public int TextureIndex
        {
            // Computed on every read from TextureUri, so it needs no storage of its own and is
            // never written to the DTO. Child_Create(IFill) goes the other way, turning an index
            // into a URI with GetTextureByIndex.
            get { return TextureCollection.GetTextureIndex(TextureUri); }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        ///     构造函数
        /// </summary>
        private GraphicsFill()
        {
            /* require use of factory methods */
        }

        /// <summary>
        /// 工厂方法
        /// </summary>
        /// <returns></returns>
        [NotNull]
        public static GraphicsFill CreateAsChild()
        {
            // The child data portal builds the instance and runs the parameterless Child_Create.
            // The result is therefore always populated with the default colours, vertical gradient
            // and first texture.
            return DataPortal.CreateChild<GraphicsFill>();
        }

        /// <summary>
        /// 工厂方法
        /// </summary>
        /// <param name="fill">图形填充设定</param>
        /// <returns></returns>
        public static GraphicsFill CreateAsChild([NotNull]IFill fill)
        {
            // The argument is checked here because the data portal would otherwise pass null on to
            // Child_Create(IFill), which reads fill members without a check.
            if (fill == null) throw new ArgumentNullException("fill");

            // The data portal chooses the Child_Create overload whose parameter matches the IFill
            // argument. That is why the private overload can have no direct callers.
            return DataPortal.CreateChild<GraphicsFill>(fill);
        }
        #endregion

        #region Data Access

        #region Child

        /// <summary>
        ///     创建
        /// </summary>
        protected override void Child_Create()
        {
            // UseFill, FillCanChanged, FillType and GradientType are not assigned here, so they
            // keep their registration defaults.
            using (BypassPropertyChecks)
            {
                ForegroundFillColor = "White";
                BackgroundFillColor = "Black";
                GradientOrientation = GradientOrientationType.Vertical;
                // A freshly constructed TextureCollection is indexed at 0, so a new fill always
                // points at the collection's first texture.
                TextureUri = new TextureCollection()[0];
            }
            // Runs after the defaults are set, matching the order used in the line style base
            // class.
            base.Child_Create();
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="fill"></param>
        [UsedImplicitly]
        private void Child_Create(IFill fill)
        {
            using (BypassPropertyChecks)
            {
                // The IFill colours are turned into strings with ToString, because this model
                // stores every colour as a string.
                ForegroundFillColor = fill.ForegroundFillColor.ToString();
                BackgroundFillColor = fill.BackgroundFillColor.ToString();
                FillType = fill.FillType;
                GradientType = fill.GradientType;
                GradientOrientation = fill.GradientOrientation;
                // IFill carries only a texture index. For example, index 0 resolves to the same
                // URI that the parameterless Child_Create takes from the collection at position 0.
                TextureUri = TextureCollection.GetTextureByIndex(fill.TextureIndex);
            }
        }
        #endregion

        #region Child Fetch

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <returns></returns>
        public static GraphicsFill FetchAsChild(GraphicsFillDto graphicsFillDto)
        {
            // FetchChild dispatches to the private Child_Fetch whose parameter type matches
            // GraphicsFillDto.
            return DataPortal.FetchChild<GraphicsFill>(graphicsFillDto);
        }

        /// <summary>
        ///     获取
        /// </summary>
        /// <param name="graphicsFillDto">图形</param>
        [System.Reflection.Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(GraphicsFillDto graphicsFillDto)
        {
            // A null DTO is rejected before BypassPropertyChecks begins, so no property is
            // changed.
            if (graphicsFillDto == null) throw new ArgumentNullException("graphicsFillDto");
            using (BypassPropertyChecks)
            {
                UseFill = graphicsFillDto.UseFill;
                FillCanChanged = graphicsFillDto.FillCanChanged;
                ForegroundFillColor = graphicsFillDto.ForegroundFillColor;
                BackgroundFillColor = graphicsFillDto.BackgroundFillColor;
                // The three enum values are converted from their DTO forms with FromDto; Save uses
                // the matching ToDto calls.
                FillType = graphicsFillDto.FillType.FromDto();
                GradientOrientation = graphicsFillDto.GradientOrientation.FromDto();
                GradientType = graphicsFillDto.GradientType.FromDto();
                TextureUri = graphicsFillDto.TextureUri;
            }
        }
        #endregion

        #endregion

        #region Extended Data Access
        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="graphicsFillDto"></param>
        public void Save(GraphicsFillDto graphicsFillDto)
        {
            if (graphicsFillDto == null) throw new ArgumentNullException("graphicsFillDto");

            // Writes the same eight stored fields that Child_Fetch reads, so fetching and then
            // saving gives back an equal DTO. TextureIndex is left out because it is derived from
            // TextureUri.
            graphicsFillDto.UseFill = UseFill;
            graphicsFillDto.FillCanChanged = FillCanChanged;
            graphicsFillDto.ForegroundFillColor = ForegroundFillColor;
            graphicsFillDto.BackgroundFillColor = BackgroundFillColor;
            graphicsFillDto.FillType = FillType.ToDto();
            graphicsFillDto.GradientOrientation = GradientOrientation.ToDto();
            graphicsFillDto.GradientType = GradientType.ToDto();
            graphicsFillDto.TextureUri = TextureUri;
        }
        #endregion

    }
}
