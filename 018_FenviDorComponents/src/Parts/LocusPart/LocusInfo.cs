/*
 * Models a locus component for the graphics designer as a CSLA object made of five children:
 * common locus data, indicator, tag, graph and display settings. Child_Create builds all five
 * fresh, Child_Fetch loads each one a DTO supplies, and Save writes them back before the base
 * class saves its own part. Width, height, X, Y and the lock flag are tied to WPF element
 * properties by AddUiPropertiesRelation and read or written through DisplaySettings.Position. The
 * display name is rebuilt from the read address and the indicator address when those children
 * change or when address-label messages arrive; the icon key is a constant.
 */
namespace FenviDor.Components.Parts.LocusPart
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Reflection;
    using System.Text;
    using System.Xml.Linq;

    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons;
    using Torvoto.Obdetor.Commons.Windows;
    using Torvoto.Services;
    using FenviDor.Components.Parts.SwitchPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;

    using Csla;
    using Csla.Core;
    using FenviDor.Hmi.AddressLabel;

    /// <summary>
    /// Besides the component base, the class answers the two IHandle interfaces by rebuilding its
    /// display name, and exposes its graph through IGraphPropertyable.
    /// </summary>
    [Serializable]
    [ResourceKey("轨迹运动元件")]
    public class LocusInfo : ComponentBase<LocusInfo>, ISwitchInfo, IGraphPropertyable,
        IHandle<AddressLabelChildChangedMessage>, IHandle<AddressLabelNameChangedMessage>
    {
        /// <summary>
        /// LocusCommonProperty's setter uses LoadProperty, so assigning it skips change
        /// notification and dirty marking; the other four children are assigned through
        /// SetProperty.
        /// </summary>
        public static readonly PropertyInfo<LocusCommonPropertyInfo> LocusCommonPropertyProperty = RegisterProperty<LocusCommonPropertyInfo>(c => c.LocusCommonProperty, RelationshipTypes.Child);
        public static readonly PropertyInfo<IndicatorPropertyInfo> IndicatorPropertyProperty = RegisterProperty<IndicatorPropertyInfo>(c => c.IndicatorProperty, RelationshipTypes.Child);
        public static readonly PropertyInfo<TagPropertyInfo> TagPropertyProperty = RegisterProperty<TagPropertyInfo>(c => c.TagProperty, RelationshipTypes.Child);
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

        public override GraphicType GraphicType
        {
            // The graphic type is fixed and does not depend on any state.
            get { return GraphicTypes.Locus; }
        }

        /// <summary>
        /// 实际数据
        /// </summary>
        public LocusCommonPropertyInfo LocusCommonProperty
        {
            get
            {
                return this.GetProperty(LocusCommonPropertyProperty);
            }
            private set
            {
                this.LoadProperty(LocusCommonPropertyProperty, value);
            }
        }

        /// <summary>
        /// 指示器属性
        /// </summary>
        public IndicatorPropertyInfo IndicatorProperty
        {
            get
            {
                return this.GetProperty(IndicatorPropertyProperty);
            }
            private set
            {
                this.SetProperty(IndicatorPropertyProperty, value);
            }
        }

        /// <summary>
        /// 标签属性
        /// </summary>
        public TagPropertyInfo TagProperty
        {
            get
            {
                return this.GetProperty(TagPropertyProperty);
            }
            private set
            {
                this.SetProperty(TagPropertyProperty, value);
            }
        }

        /// <summary>
        /// 位图属性
        /// </summary>
        public GraphPropertyInfo GraphProperty
        {
            get
            {
                return this.GetProperty(GraphPropertyProperty);
            }
            private set
            {
                this.SetProperty(GraphPropertyProperty, value);
            }
        }

        /// <summary>
        /// 显示设置
        /// </summary>
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get
            {
                return this.GetProperty(DisplaySettingsProperty);
            }
            private set
            {
                this.SetProperty(DisplaySettingsProperty, value);
            }
        }

        public override FenviDor.GraphicsDesign.IEditableGraphicsPosition Position
        {
            // Position is read through DisplaySettings, so that child must be present;
            // Child_Create always sets it, but Child_Fetch sets it only when the DTO carries one.
            get
            {
                return this.DisplaySettings.Position;
            }
        }

        public override Type ViewType
        {
            // Its Name is also used as the root element name in GetViewXamlNode.
            get { return typeof(Locus); }
        }

        /// <summary>
        /// 返回视图的Xaml文档解析节点。
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            // Builds the root view element in the designer's own XML namespace, declares that
            // namespace under the fsSharps prefix, and makes the standard WPF presentation
            // namespace the default.
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name,
                    new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                    new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        public static LocusInfo CreateAsChild(int componentId)
        {
            // The component id is passed to the data portal as the creation criteria.
            return DataPortal.CreateChild<LocusInfo>(componentId);
        }

        protected override void Child_Create()
        {
            // All five children are created inside BypassPropertyChecks, and base.Child_Create
            // runs after they exist.
            using (this.BypassPropertyChecks)
            {
                this.LocusCommonProperty = LocusCommonPropertyInfo.CreateAsChild();
                this.IndicatorProperty = IndicatorPropertyInfo.CreateAsChild();
                this.TagProperty = TagPropertyInfo.CreateAsChild();
                this.GraphProperty = GraphPropertyInfo.CreateAsChild();
                // The false argument is the same one Child_Fetch passes when loading display
                // settings.
                this.DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
            }
            base.Child_Create();
        }

        /// <summary>
        /// Width and height map to the element's size, X and Y to its Canvas.Left and Canvas.Top,
        /// and the lock flag to the design-time lock property; the base relations are added after
        /// these.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, System.Windows.Controls.Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, System.Windows.Controls.Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));
            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// The four geometry cases are matched by model property and the lock case by UI property,
        /// and any other relation falls through to the base. Values are converted through ToString,
        /// so a boxed number or a string both work; "12.5" becomes 12.5 under a culture that uses a
        /// dot as the decimal separator, because double.Parse uses the current culture. Text that
        /// does not parse throws FormatException.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                this.DisplaySettings.Position.Width = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                this.DisplaySettings.Position.Height = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                this.DisplaySettings.Position.X = double.Parse(value.ToString());
            }
            else if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                this.DisplaySettings.Position.Y = double.Parse(value.ToString());
            }
            else if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                this.DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                base.SetUIPropertyValue(relation, value);
            }
        }

        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            // Each branch returns the stored double or bool boxed as object, matching the
            // relations that SetUIPropertyValue handles.
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.WidthProperty)
            {
                return this.DisplaySettings.Position.Width;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.HeightProperty)
            {
                return this.DisplaySettings.Position.Height;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.XProperty)
            {
                return this.DisplaySettings.Position.X;
            }

            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
            {
                return this.DisplaySettings.Position.Y;
            }

            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return this.DisplaySettings.Position.IsLocked;
            }

            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// Only the lock attribute is moved into the designer's XML namespace; every other
        /// attribute name comes from the base unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// 更新DisplayName。
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            // The text is built as the component name with its id, then a bracketed,
            // comma-separated list of address entries, each prefixed by a localized label.
            StringBuilder displayNameBuilder = new StringBuilder();
            displayNameBuilder.Append(this.ComponentNameWithId);
            displayNameBuilder.Append(": [");
            if (this.LocusCommonProperty != null)
            {
                // The read entry is added whenever LocusCommonProperty exists, and it takes the
                // abbreviation of ReadAddress.
                displayNameBuilder.AppendFormat(StringParser.Parse("${res:FenviDor.Components.Parts.LocusPart.LocusInfo.DisplayName.Read}") + ":{0},", this.LocusCommonProperty.ReadAddress.Abbreviation);
            }
            // The indicator entry is added only while UseIndicator is true; its address is read
            // through NullSafely.
            if (this.IndicatorProperty != null && this.IndicatorProperty.UseIndicator)
            {
                displayNameBuilder.AppendFormat(StringParser.Parse("${res:FenviDor.Components.Parts.LocusPart.LocusInfo.DisplayName.Indicator}") + ":{0},", this.IndicatorProperty.CurrentAddress.NullSafely(x => x.Abbreviation));
            }
            // Every entry ends with a comma, so only the last one is trimmed. With a read address
            // D0 and the indicator off, the result is "Locus1: [R:D0]", where R is the localized
            // label. With no entries, the last character is '[', nothing is removed, and the
            // result is "Locus1: []".
            if (displayNameBuilder[displayNameBuilder.Length - 1] == ',') displayNameBuilder.Remove(displayNameBuilder.Length - 1, 1);
            displayNameBuilder.Append("]");
            DisplayName = displayNameBuilder.ToString();
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            // The base handler runs first; the refresh below runs only when both the indicator and
            // common children exist.
            base.OnChildChanged(e);

            // The refresh fires when the changed child is the indicator's current address or the
            // read address object, or when the property name is ReadAddress, UseIndicator or the
            // literal "CurrentAddress". That literal is matched as text, so renaming the property
            // would stop it from matching.
            if (
                this.IndicatorProperty != null
                &&
                this.LocusCommonProperty != null
                &&
                (e.ChildObject == this.IndicatorProperty.CurrentAddress
                ||
                e.ChildObject == this.LocusCommonProperty.ReadAddress
                || (e.PropertyChangedArgs != null && (e.PropertyChangedArgs.PropertyName == LocusCommonPropertyInfo.ReadAddressProperty.Name
                        || e.PropertyChangedArgs.PropertyName == IndicatorPropertyInfo.UseIndicatorProperty.Name
                        || e.PropertyChangedArgs.PropertyName == "CurrentAddress"))
                )
              )
            {
                // The display name and the icon key are both refreshed for these changes.
                this.UpdateDisplayName();
                this.UpdateIconKey();
            }
        }

        public void Handle(AddressLabelChildChangedMessage message)
        {
            // Address-label messages rebuild only the display name; the icon key is left alone.
            this.UpdateDisplayName();
        }

        public void Handle(AddressLabelNameChangedMessage message)
        {
            this.UpdateDisplayName();
        }

        /// <summary>
        /// The icon key is the same constant whatever the component's state.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string key = string.Empty;
            key = "Icon.FenviDor.Locus";

            base.IconKey = key;
        }

        public static LocusInfo FetchAsChild(LocusInfoDto locusInfoDto)
        {
            // The data portal passes the DTO on to Child_Fetch.
            return DataPortal.FetchChild<LocusInfo>(locusInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch(LocusInfoDto locusInfoDto)
        {
            if (locusInfoDto == null)
            {
                throw new ArgumentNullException("locusInfoDto");
            }
            // Child_Create does not run on this path, so a child whose DTO part is null stays
            // unset (null) instead of getting a default.
            using (this.BypassPropertyChecks)
            {
                if (locusInfoDto.LocusCommonProperty != null)
                {
                    this.LocusCommonProperty = LocusCommonPropertyInfo.FetchAsChild(locusInfoDto.LocusCommonProperty);
                }
                if (locusInfoDto.IndicatorProperty != null)
                {
                    this.IndicatorProperty = IndicatorPropertyInfo.FetchAsChild(locusInfoDto.IndicatorProperty);
                }
                if (locusInfoDto.TagProperty != null)
                {
                    this.TagProperty = TagPropertyInfo.FetchAsChild(locusInfoDto.TagProperty);
                }
                if (locusInfoDto.GraphProperty != null)
                {
                    this.GraphProperty = GraphPropertyInfo.FetchAsChild(locusInfoDto.GraphProperty);
                }
                if (locusInfoDto.DisplaySettings != null)
                {
                    this.DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(locusInfoDto.DisplaySettings,
                        false);
                }
            }
            // The base fetch runs after all five children are loaded.
            base.Child_Fetch(locusInfoDto);
        }

        /// <summary>
        /// Fills the given DTO in place and returns that same instance. A nested DTO is created
        /// only when absent, otherwise the existing one is reused, and a null child leaves its DTO
        /// part untouched. The base save runs after the five children are written.
        /// </summary>
        public LocusInfoDto Save(LocusInfoDto locusInfoDto)
        {
            if (locusInfoDto == null)
            {
                throw new ArgumentNullException("locusInfoDto");
            }
            if (this.LocusCommonProperty != null)
            {
                if (locusInfoDto.LocusCommonProperty == null)
                {
                    locusInfoDto.LocusCommonProperty = new LocusCommonPropertyInfoDto();
                }
                this.LocusCommonProperty.Save(locusInfoDto.LocusCommonProperty);
            }
            if (this.IndicatorProperty != null)
            {
                if (locusInfoDto.IndicatorProperty == null)
                {
                    locusInfoDto.IndicatorProperty = new IndicatorPropertyInfoDto();
                }
                this.IndicatorProperty.Save(locusInfoDto.IndicatorProperty);
            }
            if (this.TagProperty != null)
            {
                if (locusInfoDto.TagProperty == null)
                {
                    locusInfoDto.TagProperty = new TagPropertyInfoDto();
                }
                this.TagProperty.Save(locusInfoDto.TagProperty);
            }
            if (this.GraphProperty != null)
            {
                if (locusInfoDto.GraphProperty == null)
                {
                    locusInfoDto.GraphProperty = new GraphPropertyInfoDto();
                }
                this.GraphProperty.Save(locusInfoDto.GraphProperty);
            }
            if (this.DisplaySettings != null)
            {
                if (locusInfoDto.DisplaySettings == null)
                {
                    locusInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
                }
                this.DisplaySettings.Save(locusInfoDto.DisplaySettings);
            }
            base.Save(locusInfoDto);
            return locusInfoDto;
        }

        IEnumerable<GraphPropertyInfo> IGraphPropertyable.GetGraphs()
        {
            // Yields exactly one graph, GraphProperty, even when that property is null.
            yield return this.GraphProperty;
        }
    }
}
