/*
 * Models one pipe shape for the graphics designer. It owns five child objects: display settings
 * with the drawing position, flow-block settings, pipe settings, a graph-library property and
 * dynamic-graph settings. Instances come from CreateAsChild, which runs Child_Create through the
 * data portal, or from FetchAsChild, which loads a DTO through Child_Fetch; Save writes them back
 * into a DTO. OnChildChanged keeps the pipe thickness and the position's cross dimension equal in
 * both directions, and it is muted by _isInit while Child_Create builds the children. The
 * remaining members map position values to WPF element properties and build the XAML root and
 * attribute names for the Pipeline view.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using Csla;
using Csla.Core;
using HmiComponentType = FenviDor.Hmi.Components.ComponentType;

namespace FenviDor.Components.Parts.PipelinePart
{
    /// <summary>
    /// 管架信息
    /// </summary>
    [Serializable]
    [ResourceKey("XML.MainMenu.StudioComponent.CreatePipeline")]
    public class PipelineInfo : ComponentBase<PipelineInfo>, 
        IGraphPropertyable,
        IPipelineModel
    {
        /// <summary>
        /// GetViewXamlNode binds this namespace to a prefix on the view root, and
        /// GetXamlAttributeName places the lock attribute in it.
        /// </summary>
        private static readonly XNamespace PresentationNamespace = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation");

        /// <summary>
        /// GetViewXamlNode writes this as the default xmlns of the view root element.
        /// </summary>
        private static readonly XNamespace WpfNamespace = XNamespace.Get("http://schemas.microsoft.com/winfx/2006/xaml/presentation");

        /// <summary>
        /// 是否在初始化，如果已经在初始化，则屏蔽<code>OnChildChanged</code>方法
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private bool _isInit;

        /// <summary>
        /// 图层类型
        /// </summary>
        public override GraphicType GraphicType
        {
            get
            {
                return GraphicTypes.Pipeline;
            }
        }

        /// <summary>
        /// 流块设置
        /// </summary>
        [NotNull]
        public FlowBlockNormalInfo FlowBlockSettings
        {
            get
            {
                return GetProperty(FlowBlockSettingsProperty);
            }
            private set
            {
                SetProperty(FlowBlockSettingsProperty, value);
            }
        }

        /// <summary>
        /// <see cref="FlowBlockSettings"/>属性的注册对象
        /// </summary>
        public static readonly PropertyInfo<FlowBlockNormalInfo> FlowBlockSettingsProperty =
            RegisterProperty<FlowBlockNormalInfo>(c => c.FlowBlockSettings, RelationshipTypes.Child);

        /// <summary>
        /// 管架
        /// </summary>
        [NotNull]
        public PipelineNormalInfo PipelineSettings
        {
            get
            {
                return GetProperty<PipelineNormalInfo>(PipelineSettingsProperty);
            }
            private set
            {
                SetProperty<PipelineNormalInfo>(PipelineSettingsProperty, value);
            }
        }

        /// <summary>
        /// <see cref="PipelineSettings"/>属性的注册对象
        /// </summary>
        public static readonly PropertyInfo<PipelineNormalInfo> PipelineSettingsProperty =
            RegisterProperty<PipelineNormalInfo>(c => c.PipelineSettings, RelationshipTypes.Child);

        /// <summary>
        /// 资源图库属性
        /// </summary>
        [NotNull]
        public GraphPropertyInfo GraphicsesProperty
        {
            get
            {
                return GetProperty(GraphicsesPropertyProperty);
            }
            private set
            {
                SetProperty(GraphicsesPropertyProperty, value);
            }
        }

        /// <summary>
        /// <see cref="GraphicsesProperty"/>属性的注册对象
        /// </summary>
        public static readonly PropertyInfo<GraphPropertyInfo> GraphicsesPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphicsesProperty, RelationshipTypes.Child);

        /// <summary>
        /// 显示设置
        /// </summary>
        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get
            {
                return GetProperty(DisplaySettingsProperty);
            }
            private set
            {
                SetProperty(DisplaySettingsProperty, value);
            }
        }

        /// <summary>
        /// <see cref="DisplaySettings"/>属性的注册对象
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 动态效果
        /// </summary>
        [NotNull]
        public DynamicGraphInfo DynamicGraphInfo
        {
            get
            {
                return GetProperty(DynamicGraphInfoProperty);
            }
            private set
            {
                SetProperty(DynamicGraphInfoProperty, value);
            }
        }

        /// <summary>
        /// <see cref="DynamicGraphInfo"/>属性的注册对象
        /// </summary>
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty =
            RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        /// <summary>
        /// See base class for more information.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // This returns before base.OnChildChanged, so no child change is handled during
            // Child_Create, not even by the base class. Child_Create sets the position width and
            // height before PipelineSettings and FlowBlockSettings are assigned, so the code below
            // must not run at that point.
            if (_isInit)
            {
                return;
            }
            // This branch handles position changes and pushes them into the pipe width. An empty
            // property name marks a change of all properties and is treated like a width or height
            // change.
            if (e.ChildObject != null &&
                e.ChildObject == DisplaySettings.Position &&
                e.PropertyChangedArgs != null)
            {
                if (e.PropertyChangedArgs.PropertyName == GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name ||
                e.PropertyChangedArgs.PropertyName == GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name ||
                e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    // For Horizontal and the four corner directions the pipe runs left to right,
                    // so its thickness is the position height; for Vertical it is the width. For
                    // example, a horizontal pipe resized to height 12.7 gets PipeWidth 12. Any
                    // other direction value leaves PipeWidth unchanged, but CheckFlowAreaRule
                    // still runs.
                    switch (PipelineSettings.PipeDirection)
                    {
                        case PipelineDirectionType.UpperLeft:
                        case PipelineDirectionType.UpperRight:
                        case PipelineDirectionType.BottomLeft:
                        case PipelineDirectionType.BottomRight:
                        case PipelineDirectionType.Horizontal:
                            // The int cast drops the fractional part of the height.
                            PipelineSettings.PipeWidth = (int)(DisplaySettings.Position.Height);
                            break;
                        case PipelineDirectionType.Vertical:
                            PipelineSettings.PipeWidth = (int)(DisplaySettings.Position.Width);
                            break;
                    }
                    // This runs after the width update whichever case matched, so the flow-block
                    // check sees the current PipeWidth.
                    FlowBlockSettings.CheckFlowAreaRule();
                }
            }
            else
            {
                // This is the reverse path, from the pipe settings to the position. If the size
                // change made here is reported back through Position, the first branch casts the
                // whole-number size and writes the same value back to PipeWidth.
                if (e.ChildObject != null &&
                    e.ChildObject == PipelineSettings &&
                    e.PropertyChangedArgs != null)
                {
                    if (e.PropertyChangedArgs.PropertyName == PipelineNormalInfo.PipeWidthProperty.Name ||
                    e.PropertyChangedArgs.PropertyName == string.Empty)
                    {
                        switch (PipelineSettings.PipeDirection)
                        {
                            case PipelineDirectionType.UpperLeft:
                            case PipelineDirectionType.UpperRight:
                            case PipelineDirectionType.BottomLeft:
                            case PipelineDirectionType.BottomRight:
                            case PipelineDirectionType.Horizontal:
                                // PipeWidth is an int, so the position height becomes a whole
                                // number here.
                                DisplaySettings.Position.Height = PipelineSettings.PipeWidth;
                                break;
                            case PipelineDirectionType.Vertical:
                                DisplaySettings.Position.Width = PipelineSettings.PipeWidth;
                                break;
                        }
                        FlowBlockSettings.CheckFlowAreaRule();
                    }
                }
            }



            // The base class handles the event only after the pipe width and the position have
            // been brought into agreement.
            base.OnChildChanged(e);
        }

        /// <summary>
        /// The constructor is private, so instances are made only by the data portal through
        /// CreateAsChild or FetchAsChild.
        /// </summary>
        private PipelineInfo()
        {
        }

        /// <summary>
        /// 创建管架对象，并指定方向与缺省大小
        /// </summary>
        /// <param name="componentId">元件Id</param>
        /// <param name="dirType">管架方向类型</param>
        /// <param name="defaultWidth">缺省宽</param>
        /// <param name="defaultHeight">缺省高</param>
        /// <returns>管架对象</returns>
        [NotNull]
        public static PipelineInfo CreateAsChild(int componentId,
                                            PipelineDirectionType dirType, 
                                            double defaultWidth = 50, double defaultHeight = 50)
        {
            // The data portal passes these four arguments to the Child_Create overload with the
            // matching signature. If no size is given, the default is 50 by 50.
            return DataPortal.CreateChild<PipelineInfo>(componentId, dirType, defaultWidth, defaultHeight);
        }

        /// <summary>
        /// Builds a new pipe. All children are assigned with _isInit set, so OnChildChanged does
        /// nothing while the object is partly built.
        /// </summary>
        [UsedImplicitly]
        [Obfuscation]
        private void Child_Create(int componentId,PipelineDirectionType dirType,double width,double height)
        {
            // BypassPropertyChecks affects only this object's own setters. The Width and Height
            // assignments below go to the child position object, so _isInit is what stops
            // OnChildChanged from reacting to them.
            using (BypassPropertyChecks)
            {
                _isInit = true;
                ComponentId = componentId;
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = width;
                DisplaySettings.Position.Height = height;

                // For a horizontal pipe of width 200 and height 20, the flow block is created with
                // (20, 200), PipeWidth becomes 20 and the flow runs Right. A vertical pipe of
                // width 20 and height 200 also gets a flow block with (20, 200) and PipeWidth 20,
                // but the flow runs Down. A direction not listed here leaves FlowBlockSettings and
                // PipelineSettings unassigned.
                switch (dirType)
                {
                    case PipelineDirectionType.UpperLeft:
                    case PipelineDirectionType.UpperRight:
                    case PipelineDirectionType.BottomLeft:
                    case PipelineDirectionType.BottomRight:
                    case PipelineDirectionType.Horizontal:
                        FlowBlockSettings = FlowBlockNormalInfo.CreateAsChild(height, width);
                        PipelineSettings = PipelineNormalInfo.CreateAsChild(dirType, height);
                        FlowBlockSettings.FlowBlockDirection = FlowBlockDirectionType.Right;
                        break;
                    case PipelineDirectionType.Vertical:
                        FlowBlockSettings = FlowBlockNormalInfo.CreateAsChild(width, height);
                        PipelineSettings = PipelineNormalInfo.CreateAsChild(dirType, width);
                        FlowBlockSettings.FlowBlockDirection = FlowBlockDirectionType.Down;
                        break;
                }
                // Every direction gets the same icon key.
                IconKey = "Icon.FenviDor.HorizontalPipeline";
                GraphicsesProperty = GraphPropertyInfo.CreateAsChild();
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                DynamicGraphInfo.ComponentType = HmiComponentType.Pipeline;

                // The flag is cleared inside the using block and before the parameterless
                // Child_Create, so any change after this point is synced by OnChildChanged.
                _isInit = false;
            }
            // The parameterless Child_Create overload runs only after every child exists.
            Child_Create();
        }

        /// <summary>
        /// 获取子Component对象
        /// </summary>
        /// <param name="pipelineInfoDto">管架信息</param>
        /// <returns>管架对象</returns>
        [NotNull]
        public static PipelineInfo FetchAsChild([NotNull]PipelineInfoDto pipelineInfoDto)
        {
            // The DTO is checked here and again in Child_Fetch.
            if (pipelineInfoDto == null)
            {
                throw new ArgumentNullException("pipelineInfoDto");
            }

            return DataPortal.FetchChild<PipelineInfo>(pipelineInfoDto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch([NotNull]PipelineInfoDto pipelineInfoDto)
        {
            if (pipelineInfoDto == null)
            {
                throw new ArgumentNullException("pipelineInfoDto");
            }

            //增加图库资源字段，针对于早期的模板
            if (pipelineInfoDto.Version < 1)
            {
                // Save always stamps Version 1, so a lower value marks a DTO that this Save did
                // not write. Its DynamicGraphInfo is replaced, whatever it held, with a
                // pipeline-typed one that uses a word address. This change is made to the caller's
                // DTO object itself.
                pipelineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto
                    {
                        ControlAddress = AddressInfoDto.GetWordAddress(),
                        ComponentType = ComponentTypeDto.Pipeline
                    };
            }

            // Each child is loaded only when its DTO part is not null, and a missing part leaves
            // that property unassigned. Unlike Child_Create, this method does not set _isInit.
            using (BypassPropertyChecks)
            {
                if (pipelineInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(pipelineInfoDto.DisplaySettings, false);
                }
                if (pipelineInfoDto.FlowBlockSettings != null)
                {
                    FlowBlockSettings = FlowBlockNormalInfo.FetchAsChild(pipelineInfoDto.FlowBlockSettings);
                }
                if (pipelineInfoDto.PipelineSettings != null)
                {
                    PipelineSettings = PipelineNormalInfo.FetchAsChild(pipelineInfoDto.PipelineSettings);
                }
                if (pipelineInfoDto.GraphicsesProperty != null)
                {
                    GraphicsesProperty = GraphPropertyInfo.FetchAsChild(pipelineInfoDto.GraphicsesProperty);
                }
                if (pipelineInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(pipelineInfoDto.DynamicGraphInfo);
                }
            }
            // The base class loads its own fields from the same DTO after the children are loaded.
            base.Child_Fetch(pipelineInfoDto);
        }

        /// <summary>
        /// 保存至Dto对象
        /// </summary>
        /// <param name="pipelineInfoDto">管架信息</param>
        /// <returns>管架信息</returns>
        public PipelineInfoDto Save([NotNull]PipelineInfoDto pipelineInfoDto)
        {
            // Each missing DTO part is created first so that every child can save into an existing
            // object. The children are written in the order display, flow block, pipe, graph
            // library, dynamic graph.
            if (pipelineInfoDto == null)
            {
                throw new ArgumentNullException("pipelineInfoDto");
            }
            if (pipelineInfoDto.DisplaySettings == null)
            {
                pipelineInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(pipelineInfoDto.DisplaySettings);
            if (pipelineInfoDto.FlowBlockSettings == null)
            {
                pipelineInfoDto.FlowBlockSettings = new FlowBlockNormalInfoDto();
            }
            FlowBlockSettings.Save(pipelineInfoDto.FlowBlockSettings);
            if (pipelineInfoDto.PipelineSettings == null)
            {
                pipelineInfoDto.PipelineSettings = new PipelineNormalInfoDto();
            }
            PipelineSettings.Save(pipelineInfoDto.PipelineSettings);
            if (pipelineInfoDto.GraphicsesProperty == null)
            {
                pipelineInfoDto.GraphicsesProperty = new GraphPropertyInfoDto();
            }
            GraphicsesProperty.Save(pipelineInfoDto.GraphicsesProperty);

            if (pipelineInfoDto.DynamicGraphInfo == null)
            {
                pipelineInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(pipelineInfoDto.DynamicGraphInfo);

            // Version 1 meets the check in Child_Fetch, so a saved DTO that is loaded again keeps
            // its own DynamicGraphInfo.
            pipelineInfoDto.Version = 1;

            // The base class writes into the same DTO, and that same instance passed in is
            // returned.
            base.Save(pipelineInfoDto);

            return pipelineInfoDto;
        }

        /// <summary>
        /// 绘图位置
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get
            {
                // This is the same object that OnChildChanged watches, so edits made through
                // Position trigger the pipe-width sync.
                return DisplaySettings.Position;
            }
        }

        /// <summary>
        /// 对应View的类型
        /// </summary>
        [NotNull]
        public override Type ViewType
        {
            get
            {
                // GetViewXamlNode also uses this type's name as the name of the root element.
                return typeof(Pipeline);
            }
        }

        /// <summary>
        /// 管架设置
        /// </summary>
        IPipelineNormalModel IPipelineModel.PipelineSettings
        {
            // The explicit interface members return the same child objects, typed by their model
            // interfaces.
            get { return PipelineSettings; }
        }

        /// <summary>
        /// 流块设置
        /// </summary>
        IFlowBlockNormalModel IPipelineModel.FlowBlockSettings
        {
            get { return FlowBlockSettings; }
        }

        /// <summary>
        /// 资源图库属性
        /// </summary>
        IGraphPropertyModel IPipelineModel.GraphicsesProperty
        {
            get { return GraphicsesProperty; }
        }

        /// <summary>
        /// 动态效果
        /// </summary>
        IDynamicGraphModel IPipelineModel.DynamicGraphInfo
        {
            get { return DynamicGraphInfo; }
        }

        /// <summary>
        /// 显示设置
        /// </summary>
        IDisplaySettingsWithConditionModel IPipelineModel.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        /// <summary>
        /// See base class for more information.
        /// </summary>
        [NotNull]
        protected override XElement GetViewXamlNode()
        {
            // The root element is named after ViewType in the presentation namespace and declares
            // the fsSharps prefix for that namespace.
            return new XElement(PresentationNamespace + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", PresentationNamespace.ToString()),
                //此行为了设定缺省的命名空间，否则默认会设定WPF的命名空间
                new XAttribute("xmlns", WpfNamespace.ToString()));
        }

        /// <summary>
        /// 添加UI属性与模型对象属性之间的对应关联关系
        /// </summary>
        /// <param name="relations">UI属性与模型对象属性之间的对应关联关系集合</param>
        protected override void AddUiPropertiesRelation(Collection <UIPropertyRelation> relations)
        {
            // Width and Height are bound to the WPF element size, and X and Y to Canvas.Left and
            // Canvas.Top. Unlike the size pair, the position pair and IsLocked pass true as a
            // third argument. The base class then adds its own relations.
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// 设置模型对象的某一属性的值
        /// </summary>
        /// <param name="relation"> UI属性与模型对象属性之间的对应关联关系</param>
        /// <param name="value"> 设置值</param>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Position values are matched by ModelProperty, but the lock is matched by UIProperty.
            // Each matched value goes through ToString and double.Parse or bool.Parse. A null
            // value throws NullReferenceException, and text that is not a number throws
            // FormatException. Unmatched relations go to the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                // Width and Height changes reach OnChildChanged through Position, and there
                // PipeWidth is derived again from the pipe direction.
                DisplaySettings.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
                return;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
                return;
            }

            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// 获取模型对象某一对应属性的值
        /// </summary>
        /// <param name="relation">UI属性与模型对象属性之间的对应关联关系</param>
        /// <returns>返回值</returns>
        [NotNull]
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // This mirrors SetUIPropertyValue and returns the raw double or bool from Position,
            // boxed as object. Unmatched relations go to the base class.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return (DisplaySettings.Position.X);
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return (DisplaySettings.Position.Y);
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Get the attribute name
        /// </summary>
        /// <param name="relation">UI属性与模型对象属性之间的对应关联关系</param>
        /// <returns>属性名</returns>
        [NotNull]
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is moved. It takes the text of the base name and puts it in
            // PresentationNamespace, so it is written under the prefix that GetViewXamlNode
            // declares. Every other attribute keeps the base name.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return PresentationNamespace + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 获取元件所有属性图库
        /// </summary>
        /// <returns>属性图库</returns>
        public IEnumerable<GraphPropertyInfo> GetGraphs()
        {
            // The iterator yields exactly one item, the graph-library property.
            yield return GraphicsesProperty;
        }

        /// <summary>See base class for more information.</summary>
        protected override void UpdateDisplayNameCore()
        {
            // The display name is the dynamic-graph resource text, added only when UseDynamicGraph
            // is true, followed at once by ComponentNameWithId with no separator. When
            // UseDynamicGraph is false, DisplayName equals ComponentNameWithId.
            StringBuilder displayName = new StringBuilder();

            if (DynamicGraphInfo.UseDynamicGraph)
            {
                displayName.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            }


            displayName.Append(ComponentNameWithId);
            DisplayName = displayName.ToString();
        }
    }
}
