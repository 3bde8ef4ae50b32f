/*
 * Models a slider HMI component as a CSLA child object whose state lives in child objects:
 * background and slider graphs, a scale, display settings that hold the position, general sliding
 * settings, control settings and dynamic graph info. Child_Create gives new instances their
 * defaults, Child_Fetch rebuilds stored ones from a SlidingInfoDto, and Save writes them back and
 * stamps version 1. After creation, fetch or deserialization, Init hooks the general settings, the
 * display settings and the position. From then on, resizing rescales both graphs, and changing
 * type, direction or the position object rebuilds the scale. Position fields are also mapped both
 * ways to WPF properties of the design view.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Reflection;
using Torvoto.Annotations;

using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.ControlSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.SlidingPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Graphicses;
using Csla;
using Csla.Core;
using System.ComponentModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Reversible;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using FenviDor.Components.Parts;


namespace FenviDor.Components.Parts.SlidingPart {
	/// <summary>
	/// 滑动块。
	/// </summary>
	[Serializable]
	[ResourceKey("滑动块")]
	public class SlidingInfo : ComponentBase<SlidingInfo>, IGraphPropertyable, ISlidingModel
	{	
	    #region 常量

	    #endregion

	    #region 成员

	    /// <summary>
	    /// Ratio of background graph height to component height, captured in
	    /// Position_PropertyChanging just before a height change and used in
	    /// Position_PropertyChanged to scale the graph. It starts at 1, so a resize with no
	    /// captured ratio gives the graph the full new size.
	    /// </summary>
	    private double _bHeightRatio = 1;
	    /// <summary>
	    /// Background graph width to component width ratio, captured before a width change; starts
	    /// at 1.
	    /// </summary>
	    private double _bWidthRatio = 1;
	    /// <summary>
	    /// Slider graph height to component height ratio, captured before a height change; starts
	    /// at 1.
	    /// </summary>
	    private double _sHeightRatio = 1;
	    /// <summary>
	    /// Slider graph width to component width ratio, captured before a width change; starts at
	    /// 1.
	    /// </summary>
	    private double _sWidthRatio = 1;
	    #endregion

	    #region 属性
	    /// <summary>
	    /// 元件类型。
	    /// </summary>
	    public override GraphicType GraphicType {
		    // Constant per type; it does not depend on any instance state.
		    get { return GraphicTypes.Sliding; }
	    }

		/// <summary>
		/// 背景图。
		/// </summary>
		public GraphPropertyInfo BackgroundGraph
		
            {
			// Backed by a CSLA child property, so edits inside the graph bubble up through
			// OnChildChanged.
			get { return GetProperty<GraphPropertyInfo>(BackgroundGraphProperty); }
			private set { this.SetProperty<GraphPropertyInfo>(BackgroundGraphProperty, value); }
		}

		/// <summary>
		/// 滑块图。
		/// </summary>
		public GraphPropertyInfo SliderGraph
		
            {
			get { return GetProperty<GraphPropertyInfo>(SliderGraphProperty); }
			private set { this.SetProperty<GraphPropertyInfo>(SliderGraphProperty, value); }
		}

		/// <summary>
		/// 刻度。
		/// </summary>
		public SlidingScaleInfo SlidingScale
		
            {
			get { return GetProperty<SlidingScaleInfo>(SlidingScaleProperty); }
			private set { this.SetProperty<SlidingScaleInfo>(SlidingScaleProperty, value); }
		}

		/// <summary>
		/// 二维线型条件改变属性。
		/// </summary>
		public DisplaySettingsWithConditionModelInfo DisplaySettings
		
            {
			get { return GetProperty<DisplaySettingsWithConditionModelInfo>(DisplaySettingsProperty); }
			private set { this.SetProperty<DisplaySettingsWithConditionModelInfo>(DisplaySettingsProperty, value); }
		}

	    /// <summary>
	    /// 动态样式属性。
	    /// </summary>
	    public DynamicGraphInfo DynamicGraphInfo
	    {
	        get { return GetProperty<DynamicGraphInfo>(DynamicGraphInfoProperty); }
	        private set { this.SetProperty<DynamicGraphInfo>(DynamicGraphInfoProperty, value); }
	    }

        #region IGraphicsService

        /// <summary>
        /// 位置
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            // Delegates to the display settings, so it reflects whichever Position object
            // DisplaySettings currently holds.
            get { return DisplaySettings.Position; }
        }

        #endregion

		/// <summary>
		/// 滑动器常规属性。
		/// </summary>
		public SlidingGeneraInfo SlidingGenera
		
            {
			get { return GetProperty<SlidingGeneraInfo>(SlidingGeneraProperty); }
			private set { this.SetProperty<SlidingGeneraInfo>(SlidingGeneraProperty, value); }
		}

		/// <summary>
		/// 控制设置。
		/// </summary>
		public ControlSettingsPropertyInfo ControlSettings
		
            {
			get { return GetProperty<ControlSettingsPropertyInfo>(ControlSettingsProperty); }
			// The only child property here with a public setter; the others can only be replaced
			// from inside this class.
			set { this.SetProperty<ControlSettingsPropertyInfo>(ControlSettingsProperty, value); }
		}

        public override Type ViewType
        {
            // The design-time shape class; its Name also becomes the XAML element name in
            // GetViewXamlNode.
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Sliding); }
        }

        /// <summary>
        /// Explicit ISlidingModel members expose each child through its model interface and return
        /// the same instance as the typed property.
        /// </summary>
        IGraphPropertyModel ISlidingModel.BackgroundGraph
        {
            get { return BackgroundGraph; }
        }

        IGraphPropertyModel ISlidingModel.SliderGraph
        {
            get { return SliderGraph; }
        }

        IDisplaySettingsWithConditionModel ISlidingModel.DisplaySettings
		{
			get { return DisplaySettings; }
		}

        ISlidingGeneraModel  ISlidingModel.SlidingGenera  
		{
			get { return SlidingGenera; }
		}

		IControlSettingsPropertyModel ISlidingModel.ControlSettings
		{
			get { return ControlSettings; }
		}
		IDynamicGraphModel ISlidingModel.DynamicGraphInfo
		{
			get { return DynamicGraphInfo; }
		}

        #endregion

        #region 构造
        /// <summary>
        /// 获取视图的 View 节点。
        /// </summary>
        /// <returns></returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds the root element named after the view type in the design namespace, declaring
            // that namespace under the fsSharps prefix and the WPF presentation namespace as the
            // default.
            return new XElement(XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + this.ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.example/xaml/presentation"),
                new XAttribute(@"xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        public SlidingInfo() { }
        

	    /// <summary>
	    /// Each child is registered with RelationshipTypes.Child, so CSLA treats it as owned by
	    /// this object for change tracking and bubbling of child events.
	    /// </summary>
	    public static readonly PropertyInfo<GraphPropertyInfo> BackgroundGraphProperty = RegisterProperty<GraphPropertyInfo>(c => c.BackgroundGraph, RelationshipTypes.Child);

        public static readonly PropertyInfo<GraphPropertyInfo> SliderGraphProperty = RegisterProperty<GraphPropertyInfo>(c => c.SliderGraph, RelationshipTypes.Child);

        public static readonly PropertyInfo<SlidingScaleInfo> SlidingScaleProperty = RegisterProperty<SlidingScaleInfo>(c => c.SlidingScale, RelationshipTypes.Child);

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        public static readonly PropertyInfo<SlidingGeneraInfo> SlidingGeneraProperty = RegisterProperty<SlidingGeneraInfo>(c => c.SlidingGenera, RelationshipTypes.Child);

        public static readonly PropertyInfo<ControlSettingsPropertyInfo> ControlSettingsProperty = RegisterProperty<ControlSettingsPropertyInfo>(c => c.ControlSettings, RelationshipTypes.Child);
        /// <summary>
        /// Creates the object through the CSLA data portal with the component id as criteria; the
        /// portal runs Child_Create.
        /// </summary>
        public static SlidingInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<SlidingInfo>(componentId);
        }

	    #endregion
        #region DataPortal

        #region 检索


        /// <summary>
        /// Order matters: DisplaySettings and SlidingGenera must exist before ReSetScaleInfo reads
        /// them and before Init subscribes to them. BypassPropertyChecks keeps these default
        /// assignments from running property rules.
        /// </summary>
        protected override void Child_Create() {
            // 装饰
		    using (BypassPropertyChecks)
		    {
		        BackgroundGraph = GraphPropertyInfo.CreateAsChild();
                SliderGraph = GraphPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild();
		        // Default size 150 by 50, set before Init hooks the position, so the graph-resize
		        // handlers do not fire for these defaults.
		        DisplaySettings.Position.Width = 150;
		        DisplaySettings.Position.Height = 50;
                SlidingGenera = SlidingGeneraInfo.CreateAsChild();
                ControlSettings = ControlSettingsPropertyInfo.CreateAsChild();

                SlidingScale = SlidingScaleInfo.CreateAsChild();
                // Runs before Init, so the scale gets its first axis length and scale position
                // directly, not through a change event.
                ReSetScaleInfo();
                Init();

                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // Marks the dynamic graph as belonging to a sliding component; Child_Fetch gives
                // version 0 DTOs a different component type.
                DynamicGraphInfo.ComponentType = FenviDor.Hmi.Components.ComponentType.Sliding;

            };

            base.Child_Create();
        }

        protected override void OnFetchedCore()
        {
            base.OnFetchedCore();
            // Fetched objects skip Child_Create, so the handlers are attached here; OnDeserialized
            // does the same after a deserialization.
            Init();
        }

        /// <summary>
        /// Subscribes to events without unsubscribing first, so each call adds another set of
        /// handlers to the same objects. Callers are Child_Create, OnFetchedCore and
        /// OnDeserialized.
        /// </summary>
        void Init()
	    {
            SlidingGenera.PropertyChanged += SlidingGenera_PropertyChanged;
            DisplaySettings.PropertyChanged += DisplaySettings_PropertyChanged;
            DisplaySettings.Position.PropertyChanging += Position_PropertyChanging;
            DisplaySettings.Position.PropertyChanged += Position_PropertyChanged;
	    }
	    /// <summary>
	    /// 当控件尺寸改变时，背景和滑块图也跟着改变
	    /// </summary>
	    /// <param name="sender"></param>
	    /// <param name="e"></param>
	    void Position_PropertyChanging(object sender, PropertyChangingEventArgs e)
	    {
            //判断是否是反转数据。
	        if (SlidingGenera.Type == SlidingType.Sliding && !Transaction.IsReversing)
	        {
	            // Ratios are captured while Position still holds the old size. Example: height 50
	            // and background graph height 20 give a ratio of 0.4, applied after the change.
	            // Height is a double, so an old height of 0 gives Infinity or NaN here, not an
	            // exception.
	            if (e.PropertyName == GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name)
	            {
	                // Undo and redo skip this capture, so Position_PropertyChanged reuses the
	                // ratios from the last forward edit.
	                _bHeightRatio = BackgroundGraph.GraphHeight/DisplaySettings.Position.Height;
	                _sHeightRatio = SliderGraph.GraphHeight/DisplaySettings.Position.Height;
	              
	            }
	            if (e.PropertyName == GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name)
	            {
	                _bWidthRatio = BackgroundGraph.GraphWidth/DisplaySettings.Position.Width;
	                _sWidthRatio = SliderGraph.GraphWidth/DisplaySettings.Position.Width;
	            }
	        }
        }
	    /// <summary>
	    /// Resizes the graphs only for the Sliding type, and has no reversing check, so it also
	    /// runs during undo and redo.
	    /// </summary>
	    void Position_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
	        if(SlidingGenera.Type == SlidingType.Sliding)
            {
                if (e.PropertyName == GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name)
                {
                    // Sizes are compared after Convert.ToInt32 rounding, so the graph keeps its
                    // size when it already matches the component height to the nearest whole unit.
                    if (Convert.ToInt32(BackgroundGraph.GraphHeight)!=Convert.ToInt32(DisplaySettings.Position.Height))
                    {
                        // With a horizontal slide direction the background keeps its height ratio.
                        // Example: ratio 0.4 and new height 100 give 40. With any other direction
                        // the background fills the full height.
                        BackgroundGraph.GraphHeight = (SlidingGenera.SlidingDirection == SlidingSlidingDirection.Left 
                            || SlidingGenera.SlidingDirection ==  SlidingSlidingDirection.Right)
                            ? _bHeightRatio*DisplaySettings.Position.Height
                            : DisplaySettings.Position.Height;
                    }
                    if(Convert.ToInt32(SliderGraph.GraphHeight) != Convert.ToInt32(DisplaySettings.Position.Height))
                    {
                        // The slider graph always keeps its own ratio on both axes, whatever the
                        // direction.
                        SliderGraph.GraphHeight = _sHeightRatio * DisplaySettings.Position.Height;
                    }
                    
                }
                if (e.PropertyName == GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name)
                {
                    if(Convert.ToInt32(BackgroundGraph.GraphWidth)!=Convert.ToInt32(DisplaySettings.Position.Width))
                    {
                        // Mirrors the height case: a vertical direction keeps the width ratio, and
                        // any other direction gives the full component width.
                        BackgroundGraph.GraphWidth = (SlidingGenera.SlidingDirection == SlidingSlidingDirection.Top
                       || SlidingGenera.SlidingDirection == SlidingSlidingDirection.Bottom)
                           ? _bWidthRatio*DisplaySettings.Position.Width
                           : DisplaySettings.Position.Width;
                    }
                    if(Convert.ToInt32(SliderGraph.GraphWidth) != Convert.ToInt32(DisplaySettings.Position.Width))
                    {
                        SliderGraph.GraphWidth = _sWidthRatio * DisplaySettings.Position.Width;
                    }
                    
                }
            }

	    }

        /// <summary>
        /// Type, slide direction and shuttle direction all affect the scale's axis length and
        /// placement, so a change to any of them rebuilds it.
        /// </summary>
        void SlidingGenera_PropertyChanged(object sender, PropertyChangedEventArgs e)
	    {
	        if (e.PropertyName == SlidingGeneraInfo.TypeProperty.Name || 
                e.PropertyName == SlidingGeneraInfo.SlidingDirectionProperty.Name ||
                e.PropertyName == SlidingGeneraInfo.ShuttleDirectionProperty.Name)
	        {
	            ReSetScaleInfo();
	        }
	    }
	    /// <summary>
	    /// When the Position object is replaced rather than edited, the scale is rebuilt. The new
	    /// Position object gets the same change handlers that Init attached to the old one.
	    /// </summary>
	    void DisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // 当 Position 对象发生更改时，重新设置刻度。
            if (e.PropertyName == DisplaySettingsWithConditionModelInfo.PositionProperty.Name)
            {
                // Removing before adding keeps one subscription on the current Position even if
                // its handlers were already attached.
                DisplaySettings.Position.PropertyChanging -= Position_PropertyChanging;
                DisplaySettings.Position.PropertyChanged -= Position_PropertyChanged;
                DisplaySettings.Position.PropertyChanging += Position_PropertyChanging;
                DisplaySettings.Position.PropertyChanged += Position_PropertyChanged;
                ReSetScaleInfo();
            }
        }
	    /// <summary>
	    /// Derives scale geometry from the type, the direction and the current size; a type other
	    /// than Sliding or Shuttle leaves the scale as it is.
	    /// </summary>
	    void ReSetScaleInfo()
	    {
	        if (SlidingGenera.Type == SlidingType.Sliding)
            {
                if (SlidingGenera.SlidingDirection == SlidingSlidingDirection.Left ||
                    SlidingGenera.SlidingDirection == SlidingSlidingDirection.Right)
                {
                    // Example: component width 150 gives an axis length of 75, and the scale may
                    // extend up to the HMI window width returned by the application service.
                    SlidingScale.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Width/2;
                    SlidingScale.ScalePropertyInfo.ScaleMaxLength =
                        AppService.Invoke<int>("HMI.GetHMIWindowWidth");
                    // A horizontal slider only allows the scale above or below the axis, so any
                    // other placement is reset to Up.
                    if (SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Up &&
                        SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Down)
                    {
                        SlidingScale.ScalePropertyInfo.ScalePositionType = ScalePositionType.Up;
                    }
                }
                else if (SlidingGenera.SlidingDirection == SlidingSlidingDirection.Top ||
                         SlidingGenera.SlidingDirection == SlidingSlidingDirection.Bottom)
                {
                    // Vertical case: the axis length is half the component height, the limit is
                    // the window height, and the placement is forced to Left unless it is already
                    // Left or Right.
                    SlidingScale.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Height/2;
                    SlidingScale.ScalePropertyInfo.ScaleMaxLength =
                        AppService.Invoke<int>("HMI.GetHMIWindowHeight");
                    if (SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Left &&
                        SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Right)
                    {
                        SlidingScale.ScalePropertyInfo.ScalePositionType = ScalePositionType.Left;
                    }
                }
            }

	        if (SlidingGenera.Type == SlidingType.Shuttle)
	        {
	            // Shuttle uses half the width for the axis length, whatever the direction.
	            SlidingScale.ScalePropertyInfo.AxisLength = DisplaySettings.Position.Width/2;
	            // Integer division: a window width of 801 gives a limit of 400.
	            SlidingScale.ScalePropertyInfo.ScaleMaxLength =
	                AppService.Invoke<int>("HMI.GetHMIWindowWidth")/2;
                // A shuttle only allows Inside or Outside placement, and anything else is reset to
                // Inside.
                if (SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Inside &&
                        SlidingScale.ScalePropertyInfo.ScalePositionType != ScalePositionType.Outside)
                {
                    SlidingScale.ScalePropertyInfo.ScalePositionType = ScalePositionType.Inside;
                }
            }
	    }

        /// <summary>
        /// Pairs model position properties with WPF layout and design-time properties, so the
        /// designer and the model can read and write each other's values.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations) {
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }
        /// <summary>
        /// Position properties are matched by ModelProperty and the lock flag by UIProperty. Values
        /// are parsed from ToString, so a null value or non-numeric text throws. Anything not
        /// matched goes to the base class.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }
        /// <summary>
        /// Reads in the same order as SetUIPropertyValue, from the current Position object.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }
            else
            {
                return base.GetUIPropertyValue(relation);
            }
        }

        /// <summary>
        /// Only the lock attribute is qualified with the design namespace; every other attribute
        /// name comes from the base class unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation) {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty) {
                return XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            else {
                return base.GetXamlAttributeName(relation);
            }
        }
        #region 辅助

        /// <summary>
        /// Format is [read,write]type. When UseDiffBetweenTwo is false the read address appears
        /// twice, e.g. [R,R]T. With no SlidingGenera the display name is an empty string.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        { 
            var sb = new StringBuilder();

            if (SlidingGenera != null)
                sb.AppendFormat("[{1},{2}]{0}",
                    ResourceEnumTextConverter.Instance.Convert(SlidingGenera.Type),
                    SlidingGenera.ReadAddress.Abbreviation,
                    SlidingGenera.UseDiffBetweenTwo ? SlidingGenera.WriteAddress.Abbreviation : SlidingGenera.ReadAddress.Abbreviation);
            DisplayName = sb.ToString();
        }

        /// <summary>
        /// Refreshes the name and icon when an address object itself changes, or when one of the
        /// named SlidingGenera properties changes. Because &amp;&amp; binds tighter than ||, the
        /// null check on PropertyChangedArgs only guards the name comparisons.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (SlidingGenera != null)
            {
                if (e.ChildObject == SlidingGenera.ReadAddress ||
                    e.ChildObject == SlidingGenera.WriteAddress 
                    || e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == SlidingGeneraInfo.UseDiffBetweenTwoProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == SlidingGeneraInfo.ReadAddressProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == SlidingGeneraInfo.WriteAddressProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == SlidingGeneraInfo.TypeProperty.Name))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// The icon key is the same for every sliding instance, whatever its type or settings.
        /// </summary>
        protected override void UpdateIconKeyCore() {
            string icon = string.Empty;
            icon = ("Icon.FenviDor.Slide");
            // 赋值 图标。
            IconKey = icon;
        }
        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);
            // Handlers are not serialized with the object, so they are attached again after
            // deserialization.
            Init();
        }

        /// <summary>
        /// 装饰数据的模型。
        /// </summary>
        /// <param name="slidingInfoDto"></param>
        /// <returns></returns>
        public static SlidingInfo FetchAsChild(SlidingInfoDto slidingInfoDto)
        {
            // Rebuilds the object from a DTO through the CSLA data portal, which calls
            // Child_Fetch.
            return DataPortal.FetchChild<SlidingInfo>(slidingInfoDto);
        }

        /// <summary>
        /// Invoked by the data portal through reflection, so it has no direct callers in code.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation(Exclude = true)]
        private void Child_Fetch(SlidingInfoDto slidingInfoDto) {
            //旧数据转换
            if (slidingInfoDto == null) {
                throw new ArgumentNullException(@"slidingInfoDto");
            }
            // DTOs saved before versioning have Version 0. They get a new dynamic graph DTO with a
            // word control address, which replaces any value already there. The DTO passed in is
            // changed in place.
            if (slidingInfoDto.Version < 1)
            {
                slidingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                {
                    ControlAddress = AddressInfoDto.GetWordAddress(),
                    ComponentType = ComponentTypeDto.NumericChar
                };
            }
            // A null child DTO leaves the matching property unset, so that child stays null after
            // the fetch.
            using (BypassPropertyChecks) {
                if (slidingInfoDto.BackgroundGraph != null) {
                    this.BackgroundGraph = GraphPropertyInfo.FetchAsChild(slidingInfoDto.BackgroundGraph);
                }
                if (slidingInfoDto.SliderGraph != null) {
                    this.SliderGraph = GraphPropertyInfo.FetchAsChild(slidingInfoDto.SliderGraph);
                }
                if (slidingInfoDto.SlidingScale != null) {
                    this.SlidingScale = SlidingScaleInfo.FetchAsChild(slidingInfoDto.SlidingScale);
                }
                if (slidingInfoDto.DisplaySettings != null) {
                    this.DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(slidingInfoDto.DisplaySettings,false);
                }
                if (slidingInfoDto.SlidingGenera != null) {
                    this.SlidingGenera = SlidingGeneraInfo.FetchAsChild(slidingInfoDto.SlidingGenera);
                }
                if (slidingInfoDto.ControlSettings != null) {
                    this.ControlSettings = ControlSettingsPropertyInfo.FetchAsChild(slidingInfoDto.ControlSettings);
                }
              
			        if(slidingInfoDto.DynamicGraphInfo!=null)
			        {
				        this.DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(slidingInfoDto.DynamicGraphInfo);
			        }
            }
            // Base fetch runs after the children are loaded, so base logic that reads
            // DisplaySettings sees the fetched values.
            base.Child_Fetch(slidingInfoDto);
        }

        /// <summary>
        /// 从视图模型中更新 模型数据生成器。
        /// </summary>
        /// <param name="slidingInfoDto"></param>
        /// <returns></returns>
        public SlidingInfoDto Save(SlidingInfoDto slidingInfoDto) {
            if (slidingInfoDto == null) {
                throw new ArgumentNullException(@"slidingInfoDto");
            }
            if (BackgroundGraph != null) {
			    if (slidingInfoDto.BackgroundGraph == null) {
				    slidingInfoDto.BackgroundGraph = new GraphPropertyInfoDto();
			    }
                BackgroundGraph.Save(slidingInfoDto.BackgroundGraph);
            }
            if (SliderGraph != null) {
			    if (slidingInfoDto.SliderGraph == null) {
				    slidingInfoDto.SliderGraph = new GraphPropertyInfoDto();
			    }
                SliderGraph.Save(slidingInfoDto.SliderGraph);
            }
            if (SlidingScale != null) {
			    if (slidingInfoDto.SlidingScale == null) {
				    slidingInfoDto.SlidingScale = new SlidingScaleInfoDto();
			    }
                SlidingScale.Save(slidingInfoDto.SlidingScale);
            }
            if (DisplaySettings != null) {
			    if (slidingInfoDto.DisplaySettings == null) {
				    slidingInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
			    }
                DisplaySettings.Save(slidingInfoDto.DisplaySettings);
            }
            if (SlidingGenera != null) {
			    if (slidingInfoDto.SlidingGenera == null) {
				    slidingInfoDto.SlidingGenera = new SlidingGeneraInfoDto();
			    }
                SlidingGenera.Save(slidingInfoDto.SlidingGenera);
            }
            if (ControlSettings != null) {
			    if (slidingInfoDto.ControlSettings == null) {
				    slidingInfoDto.ControlSettings = new ControlSettingsPropertyInfoDto();
			    }
                ControlSettings.Save(slidingInfoDto.ControlSettings);
            }
            if (DynamicGraphInfo != null) {
			    if (slidingInfoDto.DynamicGraphInfo == null) {
				    slidingInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
			    }
                DynamicGraphInfo.Save(slidingInfoDto.DynamicGraphInfo);
            }
            // Version 1 marks the DTO as current, so a later Child_Fetch skips the old-data
            // upgrade.
            slidingInfoDto.Version =1;
            base.Save(slidingInfoDto);
            return slidingInfoDto;
        }
        #endregion
        #endregion
        #endregion


	    #region IGraphPropertyService

	    /// <summary>
	    /// Yields the background graph first and then the slider graph, including a null if either
	    /// was never set.
	    /// </summary>
	    IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
	    {
	        yield return BackgroundGraph;
	        yield return SliderGraph;
	    }



	    #endregion
	}
}
