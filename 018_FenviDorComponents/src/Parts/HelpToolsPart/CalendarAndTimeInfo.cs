/*
 * Holds the design-time model of a calendar-and-clock component as a CSLA child object with five
 * child parts: text settings, dial scale settings, graph properties, display settings (which carry
 * the position) and a dynamic graph. New instances come from CreateAsChild. Stored ones are
 * rebuilt from a CalendarAndTimeInfoDto by FetchAsChild and written back by Save, which stamps
 * Version 1. The position is mirrored onto WPF view properties so the designer surface can edit
 * it. Child change events drive automatic resizing to fit the text, keep a dial square, rescale
 * its tick length and refresh the display name.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.HelpToolsPart;
using FenviDor.Hmi.Components.Parts.HelpToolsPart.CalendarAndTime;
using FenviDor.Hmi.Components.Parts.SwitchPart.GraphProperty;
using FenviDor.Hmi.Models.Components.Text;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Services.Fs;
using CalenderClocksType = FenviDor.Hmi.Components.Parts.HelpToolsPart.CalenderClocksType;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    [Serializable]
    [ResourceKey("日历与时间")]
    public class CalendarAndTimeInfo : ComponentBase<CalendarAndTimeInfo>, ICalendarAndTimeModel
    {
        /// <summary>
        /// Registered as child relationships, so these parts are stored through
        /// GetProperty/SetProperty and their change events reach OnChildChanged below.
        /// </summary>
        public static readonly PropertyInfo<CalendarAndTimeNormalInfo> CalendarAndTimeNormalInfoProperty = RegisterProperty<CalendarAndTimeNormalInfo>(c => c.CalendarAndTimeNormalInfo, RelationshipTypes.Child);
        public static readonly PropertyInfo<CalendarAndTimeDialScaleInfo> CalendarAndTimeDialScaleInfoProperty = RegisterProperty<CalendarAndTimeDialScaleInfo>(c => c.CalendarAndTimeDialScaleInfo, RelationshipTypes.Child);
        public static readonly PropertyInfo<GraphPropertyInfo> GraphPropertyProperty = RegisterProperty<GraphPropertyInfo>(c => c.GraphProperty, RelationshipTypes.Child);
        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty = RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        public static readonly PropertyInfo<DynamicGraphInfo> DynamicGraphInfoProperty = RegisterProperty<DynamicGraphInfo>(c => c.DynamicGraphInfo, RelationshipTypes.Child);

        #region Overrides of ComponentBase

        /// <summary>
        /// Identifies this model as the calendar-and-time graphic kind.
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.CalendarAndTime;

        [NotNull]
        public CalendarAndTimeNormalInfo CalendarAndTimeNormalInfo
        {
            get { return GetProperty(CalendarAndTimeNormalInfoProperty); }
            private set { SetProperty(CalendarAndTimeNormalInfoProperty, value); }
        }

        [NotNull]
        public CalendarAndTimeDialScaleInfo CalendarAndTimeDialScaleInfo
        {
            get { return GetProperty(CalendarAndTimeDialScaleInfoProperty); }
            private set { SetProperty(CalendarAndTimeDialScaleInfoProperty, value); }
        }

        [NotNull]
        public GraphPropertyInfo GraphProperty
        {
            get { return GetProperty(GraphPropertyProperty); }
            private set { SetProperty(GraphPropertyProperty, value); }
        }

        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }

        public DynamicGraphInfo DynamicGraphInfo
        {
            get { return GetProperty(DynamicGraphInfoProperty); }
            private set { SetProperty(DynamicGraphInfoProperty, value); }
        }

        /// <summary>
        /// The private constructor means instances are only made through the data portal factories
        /// below.
        /// </summary>
        private CalendarAndTimeInfo()
        { }

        public static CalendarAndTimeInfo CreateAsChild(int componentId)
        {
            // Goes through the data portal rather than the constructor, so the portal calls
            // Child_Create to build the default children.
            return DataPortal.CreateChild<CalendarAndTimeInfo>(componentId);
        }

        /// <summary>
        /// Builds default children, sizes the dial ticks from the initial position, then lets the
        /// base class finish its own setup.
        /// </summary>
        protected override void Child_Create()
        {
            // Suspends property rule and authorization checks so the private setters can assign
            // the fresh children during construction.
            using (BypassPropertyChecks)
            {
                CalendarAndTimeNormalInfo = CalendarAndTimeNormalInfo.CreateAsChild();
                CalendarAndTimeDialScaleInfo = CalendarAndTimeDialScaleInfo.CreateAsChild();
                GraphProperty = GraphPropertyInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                if (CalendarAndTimeDialScaleInfo != null)
                {
                    if (DisplaySettings != null)
                    {
                        // Sets the tick length to one eighth of the shorter side; e.g. Width 100
                        // and Height 60 give 60 / 8 = 7.5.
                        CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = DisplaySettings != null && DisplaySettings.Position.Width > DisplaySettings.Position.Height ? DisplaySettings.Position.Height / 8d : DisplaySettings.Position.Width / 8d;    
                    }
                    // Enforces a minimum tick length of 2: a 12-unit side would give 1.5, which is
                    // raised to 2.
                    CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength > 2d
                        ? CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength
                        : 2d;
                }
                DynamicGraphInfo = DynamicGraphInfo.CreateAsChild();
                // Tags the dynamic graph with the calendar-and-time component type.
                DynamicGraphInfo.ComponentType = ComponentType.CalendarAndTime;
            }
            base.Child_Create();
        }

        public static CalendarAndTimeInfo FetchAsChild(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            // The data portal routes this DTO to Child_Fetch.
            return DataPortal.FetchChild<CalendarAndTimeInfo>(calendarAndTimeInfoDto);
        }
        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            // A null DTO is rejected before any child is read.
            if (calendarAndTimeInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeInfoDto");
            }
            // Data saved before Version 1 carries no dynamic graph. A default is supplied, driven
            // by a word address and typed as CalendarAndTime, and it replaces whatever the DTO held.
            if (calendarAndTimeInfoDto.Version < 1)
            {
                calendarAndTimeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto { ControlAddress = AddressInfoDto.GetWordAddress(), ComponentType = ComponentTypeDto.CalendarAndTime };
            }
            using (BypassPropertyChecks)
            {
                // Each child is read only when the DTO holds it; when a DTO part is absent, that
                // property is left unset here.
                if (calendarAndTimeInfoDto.CalendarAndTimeNormalInfo != null)
                {
                    CalendarAndTimeNormalInfo = CalendarAndTimeNormalInfo.FetchAsChild(calendarAndTimeInfoDto.CalendarAndTimeNormalInfo);
                }
                if (calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo != null)
                {
                    CalendarAndTimeDialScaleInfo = CalendarAndTimeDialScaleInfo.FetchAsChild(calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo);
                }
                if (calendarAndTimeInfoDto.GraphProperty != null)
                {
                    GraphProperty = GraphPropertyInfo.FetchAsChild(calendarAndTimeInfoDto.GraphProperty);
                }
                if (calendarAndTimeInfoDto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(calendarAndTimeInfoDto.DisplaySettings, false);
                }
                if (calendarAndTimeInfoDto.DynamicGraphInfo != null)
                {
                    DynamicGraphInfo = DynamicGraphInfo.FetchAsChild(calendarAndTimeInfoDto.DynamicGraphInfo);
                }
            }
            // The base class reads its shared fields from the same DTO after the children are
            // loaded.
            base.Child_Fetch(calendarAndTimeInfoDto);
        }

        /// <summary>
        /// Writes this model into the given DTO and returns that same instance. For each child, an
        /// empty DTO part is created when absent so the child always has a target to fill. A null
        /// DTO throws.
        /// </summary>
        public CalendarAndTimeInfoDto Save(CalendarAndTimeInfoDto calendarAndTimeInfoDto)
        {
            if (calendarAndTimeInfoDto == null)
            {
                throw new ArgumentNullException("calendarAndTimeInfoDto");
            }
            if (calendarAndTimeInfoDto.CalendarAndTimeNormalInfo == null)
            {
                calendarAndTimeInfoDto.CalendarAndTimeNormalInfo = new CalendarAndTimeNormalInfoDto();
            }
            CalendarAndTimeNormalInfo.Save(calendarAndTimeInfoDto.CalendarAndTimeNormalInfo);
            if (calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo == null)
            {
                calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo = new CalendarAndTimeDialScaleInfoDto();
            }
            CalendarAndTimeDialScaleInfo.Save(calendarAndTimeInfoDto.CalendarAndTimeDialScaleInfo);
            if (calendarAndTimeInfoDto.GraphProperty == null)
            {
                calendarAndTimeInfoDto.GraphProperty = new GraphPropertyInfoDto();
            }
            GraphProperty.Save(calendarAndTimeInfoDto.GraphProperty);
            if (calendarAndTimeInfoDto.DisplaySettings == null)
            {
                calendarAndTimeInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }
            DisplaySettings.Save(calendarAndTimeInfoDto.DisplaySettings);
            if (calendarAndTimeInfoDto.DynamicGraphInfo == null)
            {
                calendarAndTimeInfoDto.DynamicGraphInfo = new DynamicGraphInfoDto();
            }
            DynamicGraphInfo.Save(calendarAndTimeInfoDto.DynamicGraphInfo);
            // Marks the data as Version 1, so a later Child_Fetch keeps the saved dynamic graph
            // instead of replacing it with the default.
            calendarAndTimeInfoDto.Version = 1;
            base.Save(calendarAndTimeInfoDto);
            return calendarAndTimeInfoDto;
        }

        /// <summary>
        /// Measures the displayed text in the numeric font. OnChildChanged uses the result to
        /// resize the component.
        /// </summary>
        public Size GetActualTextSize()
        {
            var text = CalendarAndTimeNormalInfo.EffactText;
            // When month and day are shown in the date, single-digit parts are padded for
            // measuring. For "2015-9-8", the parts are [2015, 9, 8], so two "0" characters are
            // appended and the width fits two-digit values.
            if (CalendarAndTimeNormalInfo.MonthDay && CalendarAndTimeNormalInfo.ShowDate)
            {
                var result = GetSplitedDayParts();
                text += result[1].Length < 2 ? "0" : "";
                text += result[2].Length < 2 ? "0" : "";
            }
            return TextUtils.GetTextSize(text, CalendarAndTimeNormalInfo.NumericCharFont, false, false);
        }

        /// <summary>
        /// 分割天数部分
        /// E.g. 2015-9-8 => [2015, 9, 8]  2015/9/8 => [2015 9 8]
        /// </summary>
        private string[] GetSplitedDayParts()
        {
            // Maps the configured separator enum to its character; the other enum values leave it
            // as '\0'.
            var dateSeparatorChar = '\0';
            switch (CalendarAndTimeNormalInfo.DateSeparator)
            {
                case DateSeparator.Dot:
                    dateSeparatorChar = '.';
                    break;
                case DateSeparator.Line:
                    dateSeparatorChar = '-';
                    break;
                case DateSeparator.Slash:
                    dateSeparatorChar = '/';
                    break;
            }

            // Keeps only the text before the first space, i.e. the date portion, and splits it on
            // the separator.
            var realTexts = CalendarAndTimeNormalInfo.EffactText.Split(' ');
            return realTexts[0].Split(dateSeparatorChar);
        }

        #endregion

        #region Implementation of IComponentModel

        /// <summary>
        /// The component's position is the one held by the display settings, so all geometry edits
        /// land there.
        /// </summary>
        public override IEditableGraphicsPosition Position { get { return DisplaySettings.Position; } }

        #endregion

        #region Implementation of IGraphicModel
        /// <summary>
        /// The view type's name also becomes the root element name in GetViewXamlNode.
        /// </summary>
        public override Type ViewType => typeof(CalendarAndTime);

        #endregion

        #region Implementation of ICalendarAndTimeModel

        /// <summary>
        /// These explicit interface members expose the same child objects through their interface
        /// types.
        /// </summary>
        ICalendarAndTimeNormalModel ICalendarAndTimeModel.NormalInfo => CalendarAndTimeNormalInfo;
        IDisplaySettingsWithConditionModel ICalendarAndTimeModel.DisplaySettings => DisplaySettings;
        IDynamicGraphModel ICalendarAndTimeModel.DynamicGraphInfo => DynamicGraphInfo;
        IGraphPropertyModel ICalendarAndTimeModel.GraphProperty => GraphProperty;
        #endregion

        protected override XElement GetViewXamlNode()
        {
            // Builds the root element of the view's XAML in the component namespace, named after
            // ViewType. It declares that namespace under the fsSharps prefix and the WPF
            // presentation namespace as default.
            return new XElement(XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + ViewType.Name, new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"), new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Pairs position fields with view properties: size with Width/Height, X/Y with
        /// Canvas.Left/Top, and the lock flag with the design-time lock property.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Routes a value coming from the view back into the display-settings position. The value
        /// is parsed from its string form. Width, Height, X and Y are matched by model property,
        /// the lock flag by UI property, and anything else goes to the base class.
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
        /// Mirror of SetUIPropertyValue: reads the same five values from the display-settings
        /// position, with the same matching order, before falling back to the base class.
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
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return DisplaySettings.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// The lock flag's attribute name is qualified with the component namespace used by
        /// GetViewXamlNode; other attributes keep the base naming.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            else
            {
                return base.GetXamlAttributeName(relation);
            }
        }

        protected override void UpdateIconKeyCore()
        {
            // A fixed icon key shared by every calendar-and-time component.
            IconKey = "Icon.FenviDor.CalendarAndTime";
        }

        /// <summary>
        /// Builds the display name from the component name with its id, a colon, and the clock type
        /// text in brackets, e.g. "Name: [type]". The localized dynamic-graph label is prefixed
        /// when a dynamic graph is in use.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var displayName = new StringBuilder();
            if (DynamicGraphInfo.UseDynamicGraph)
                displayName.AppendFormat(StringParser.Parse("${res:HMI_Components_DynamicGraph}"));
            displayName.Append(ComponentNameWithId);
            displayName.Append(": ");
            displayName.AppendFormat("[{0}]", ResourceEnumTextConverter.Instance.Convert(CalendarAndTimeNormalInfo.CalenderClocksType));
            DisplayName = displayName.ToString();
        }

        /// <summary>
        /// Reacts to property changes in child objects. Events without property-change arguments
        /// are ignored.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs == null)
            {
                return;
            }
            // When the effective text or its font changes, the component is resized to the
            // measured text: width plus 10 units of padding, height equal to the text height.
            if (e.ChildObject == CalendarAndTimeNormalInfo && e.PropertyChangedArgs.PropertyName == CalendarAndTimeNormalInfo.EffactTextProperty.Name||
                e.ChildObject == CalendarAndTimeNormalInfo.NumericCharFont)
            {
                var size = GetActualTextSize();
                DisplaySettings.Position.Width = size.Width + 10;
                DisplaySettings.Position.Height = size.Height;
            }
            // A clock-type change alters the bracketed part of the display name, so the name is
            // rebuilt.
            if (e.PropertyChangedArgs.PropertyName == CalendarAndTimeNormalInfo.CalenderClocksTypeProperty.Name)
            {
                UpdateDisplayName();
            }
            if (e.ChildObject == DisplaySettings.Position && e.PropertyChangedArgs != null)
            {
                // An empty property name counts as a change to every property, so both the width
                // and height branches run. For dial types, a width of 160 gives a tick length of
                // 20 and sets the height to 160, keeping the dial square.
                if (e.PropertyChangedArgs.PropertyName == "Width" || e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    // Numeric calendars skip the dial sizing below, so their width and height stay
                    // independent.
                    if (CalendarAndTimeNormalInfo.CalenderClocksType == CalenderClocksType.NumberCalender)
                    {
                        return;
                    }
                    CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = DisplaySettings.Position.Width / 8d;
                    CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength > 2d
                        ? CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength
                        : 2d;
                    DisplaySettings.Position.Height = DisplaySettings.Position.Width;
                }
                // Same rule driven by height: the tick length becomes height / 8, with a minimum
                // of 2, and the width is set to the height.
                if (e.PropertyChangedArgs.PropertyName == "Height" || e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    if (CalendarAndTimeNormalInfo.CalenderClocksType == CalenderClocksType.NumberCalender)
                    {
                        return;
                    }
                    CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = DisplaySettings.Position.Height / 8d;
                    CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength = CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength > 2d
                        ? CalendarAndTimeDialScaleInfo.ScalePropertyInfo.ScaleMaxLength
                        : 2d;
                    DisplaySettings.Position.Width = DisplaySettings.Position.Height;
                }
            }
            // The base class handles the event after the local adjustments.
            base.OnChildChanged(e);
        }
    }
}
