/*
 * Models a stopwatch graphic component as a CSLA child object with three child parts: normal
 * stopwatch settings, graph properties and display settings with conditions. CreateAsChild builds
 * fresh children in Child_Create, FetchAsChild loads them from a StopWatchInfoDto in Child_Fetch,
 * and Save writes them back into a dto. Size and position reach the designer through UI property
 * relations that all read and write DisplaySettings.Position, so DisplaySettings must be set
 * first. OnChildChanged rebuilds the address-based display name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesign;
using System.ComponentModel;
using FenviDor.Hmi;
using System.Xml.Linq;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.SwitchPart;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.Components.Parts;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// 秒表信息
    /// </summary>
    [Serializable]
    [ResourceKey("秒表")]
    public class StopWatchInfo : ComponentBase<StopWatchInfo>, IUpdatableComponent
    {
        /// <summary>
        /// Every instance reports GraphicTypes.StopWatch as its graphic type.
        /// </summary>
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.StopWatch; }
        }

        /// <summary>
        /// 秒表通常参数
        /// </summary>
        public StopWatchNormalInfo StopWatchNormalInfo
        {
            get { return GetProperty(StopWatchNormalInfoProperty); }
            private set { SetProperty(StopWatchNormalInfoProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so its changes reach OnChildChanged. The private
        /// setter limits assignment to Child_Create and Child_Fetch.
        /// </summary>
        public static readonly PropertyInfo<StopWatchNormalInfo> StopWatchNormalInfoProperty =
            RegisterProperty<StopWatchNormalInfo>(c => c.StopWatchNormalInfo, RelationshipTypes.Child);
        
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty =
            RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);


        /// <summary>
        /// Holds the position and size that Position and every UI property relation use. It stays
        /// null until Child_Create assigns it, or until Child_Fetch does so from a dto that carries
        /// display settings.
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        /// <summary>
        /// 提供对GraphicsPosition对象的访问。
        /// </summary>
        [Browsable(false)]
        public override IEditableGraphicsPosition  Position
        {
            get { return DisplaySettings.Position; }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        /// <summary>
        /// 获取图形对象关联视图对象的类型声明。
        /// </summary>
        public override Type ViewType
        {
            // The view type's Name, StopWatch, becomes the element name in GetViewXamlNode.
            get { return typeof (StopWatch); }
        }

        /// <summary>
        /// 获取视图的Xaml节点
        /// </summary>
        /// <returns></returns>
        protected override XElement GetViewXamlNode()
        {
            // Builds an empty element named after the view type in the component XML namespace. It
            // declares that namespace under the fsSharps prefix and sets the default namespace to
            // the WPF presentation one.
            XNamespace xmlns = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            XName xname = XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name;
            return new XElement(xname, new XAttribute(XNamespace.Xmlns + "fsSharps",
                "http://schemas.torvoto.com/xaml/presentation"), new XAttribute("xmlns", xmlns.NamespaceName));
        }

        /// <summary>
        /// 创建指定ID的实例
        /// </summary>
        /// <param name="componentId">指定的Id</param>
        /// <returns></returns>
        public new static StopWatchInfo CreateAsChild(int componentId)
        {
            // Hides the base factory so the result is typed StopWatchInfo; componentId is handed
            // unchanged to the data portal's child create.
            return DataPortal.CreateChild<StopWatchInfo>(componentId);
        }

        #region Data Access

        /// <summary>
        /// 创建类的新实例.(普通创建)
        /// </summary>
        protected override void Child_Create()
        {
            // Property checks are bypassed while the three children are assigned.
            // base.Child_Create runs only after all three exist.
            using (BypassPropertyChecks)
            {
                this.StopWatchNormalInfo = StopWatchNormalInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
            }
            base.Child_Create();
        }

        /// <summary>
        /// Maps the model's Width, Height, X and Y to WPF Width, Height, Canvas.Left and
        /// Canvas.Top; only the X and Y pairs pass true as the third argument. These four are added
        /// before the base relations.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Matches the relation by its model property and parses the value's text as a double in
        /// the current culture. For example, a boxed int 120 becomes "120" and then 120.0 in
        /// Position.Width. A null value throws NullReferenceException, and non-numeric text throws
        /// FormatException.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue: the four position relations return the boxed double from
        /// DisplaySettings.Position, and any other relation falls to the base class.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return DisplaySettings.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return DisplaySettings.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return DisplaySettings.Position.Y;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// For a name N with start/stop abbreviation A, reset R and result Q, the text is "N:
        /// [A,R,Q]" when IsResultAddress is true and "N: [A,R]" otherwise; without normal info it
        /// is just N. The result address is read only when IsResultAddress is set.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(ComponentNameWithId);
            if (StopWatchNormalInfo != null)
            {
                builder.Append(": [");
                builder.Append(StopWatchNormalInfo.StartStopAddress.Abbreviation);
                builder.Append(",");
                builder.Append(StopWatchNormalInfo.ResetAddress.Abbreviation);
                if (StopWatchNormalInfo.IsResultAddress)
                {
                    builder.AppendFormat(",{0}", StopWatchNormalInfo.ResultAddress.Abbreviation);
                }
                builder.Append("]");
            }
            DisplayName = builder.ToString();
        }

        /// <summary>
        /// After base handling, the name is rebuilt when the changed child is one of the three
        /// address objects, compared by reference, or when the change names one of the four
        /// properties that UpdateDisplayNameCore reads, such as IsResultAddress.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (StopWatchNormalInfo != null && (e.ChildObject == StopWatchNormalInfo.StartStopAddress
                                                || e.ChildObject == StopWatchNormalInfo.ResetAddress
                                                || e.ChildObject == StopWatchNormalInfo.ResultAddress
                                                || (e.PropertyChangedArgs != null
                                                    &&
                                                    (e.PropertyChangedArgs.PropertyName ==
                                                     StopWatchNormalInfo.StartStopAddressProperty.Name
                                                     || e.PropertyChangedArgs.PropertyName ==
                                                     StopWatchNormalInfo.ResultAddressProperty.Name
                                                     || e.PropertyChangedArgs.PropertyName ==
                                                     StopWatchNormalInfo.ResetAddressProperty.Name
                                                     || e.PropertyChangedArgs.PropertyName ==
                                                     StopWatchNormalInfo.IsResultAddressProperty.Name))))
            {
                UpdateDisplayName();
            }
        }

        /// <summary>
        /// 使用相应的Dto拉取数据，以填充模型实例的所有属性。
        /// </summary>
        /// <param name="stopWatchInfoDto">用于拉取数据的Dto对象</param>
        public static StopWatchInfo FetchAsChild(StopWatchInfoDto stopWatchInfoDto)
        {
            // Loads a new instance through the data portal, which calls Child_Fetch with this dto.
            return DataPortal.FetchChild<StopWatchInfo>(stopWatchInfoDto);
        }


        [System.Reflection.Obfuscation]
        private void Child_Fetch(StopWatchInfoDto stopWatchInfoDto)
        {
            if (stopWatchInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchInfoDto");
            }
            // Each child is assigned only when the dto carries it; a missing part leaves that
            // property at its default null, with property checks bypassed during loading.
            using (BypassPropertyChecks)
            {
                if (stopWatchInfoDto.StopWatchNormalInfo != null)
                {
                    this.StopWatchNormalInfo = StopWatchNormalInfo.FetchAsChild(stopWatchInfoDto.StopWatchNormalInfo);
                }
                if (stopWatchInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(stopWatchInfoDto.GraphProperty);
                }
                if (stopWatchInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(stopWatchInfoDto.DisplaySettings,false);
                }
            }
            base.Child_Fetch(stopWatchInfoDto);
        }


        /// <summary>
        /// 将这个实例的数据保存到指定的Dto对象。
        /// </summary>
        /// <param name="stopWatchInfoDto">用于保存数据的Dto对象</param>
        public StopWatchInfoDto Save(StopWatchInfoDto stopWatchInfoDto)
        {
            // Fills the caller's dto in place and returns that same instance; a null dto throws.
            if (stopWatchInfoDto == null)
            {
                throw new ArgumentNullException("stopWatchInfoDto");
            }
            if (this.StopWatchNormalInfo != null)
            {
                // A missing child dto is created before the child saves into it, and an existing
                // one is reused and overwritten. When a model child is null, that part of the dto
                // is left as it was.
                if (stopWatchInfoDto.StopWatchNormalInfo == null)
                {
                    stopWatchInfoDto.StopWatchNormalInfo = new StopWatchNormalInfoDto();
                }
                this.StopWatchNormalInfo.Save(stopWatchInfoDto.StopWatchNormalInfo);
            }
            if (GraphProperty != null)
            {
                if (stopWatchInfoDto.GraphProperty == null)
                {
                    stopWatchInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                GraphProperty.Save(stopWatchInfoDto.GraphProperty);
            } 
            if (DisplaySettings != null)
            {
                if (stopWatchInfoDto.DisplaySettings == null)
                {
                    stopWatchInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                DisplaySettings.Save(stopWatchInfoDto.DisplaySettings);
            }
            base.Save(stopWatchInfoDto);

            return stopWatchInfoDto;
        }

        #endregion
    }
}
