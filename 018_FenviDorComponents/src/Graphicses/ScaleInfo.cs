/*
 * Holds the editable model of a scale graphic on a designer canvas and keeps it in step with its
 * view. Creating or fetching it fills two child objects: normal info, which also carries the
 * position, and display settings. Save copies both back into a DTO. The designer reads and writes
 * width, height, left, top and the lock flag through the UI property relations registered here,
 * and each of these values is routed to NormalInfo.Position. Changes to that position or to the
 * scale type reach OnChildChanged, which rebuilds both the display name and the icon key from the
 * same data.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Graphicses.Scale;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// Component model for a scale, exposed to other layers through IScaleModel so that they see
    /// interface types rather than the concrete child classes.
    /// </summary>
    [Serializable]
    [ResourceKey("刻度")]
    public class ScaleInfo : ComponentBase<ScaleInfo>, IScaleModel
    {
        public override Hmi.GraphicType GraphicType
        {
            get { return Hmi.GraphicTypes.Scale; }
        }

        /// <summary>
        /// Scale type and the position object both live inside NormalInfo, so most members below
        /// dereference it.
        /// </summary>
        public static readonly PropertyInfo<ScaleNormalInfo> NormalInfoProperty =
            RegisterProperty<ScaleNormalInfo>(c => c.NormalInfo);
        public ScaleNormalInfo NormalInfo
        {
            get { return GetProperty(NormalInfoProperty); }
            private set { SetProperty(NormalInfoProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so edits inside the display settings object are
        /// reported to this parent through OnChildChanged.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingProperty =
            RegisterProperty<DisplaySettingInfo>(c => c.DisplaySetting, RelationshipTypes.Child);
        public DisplaySettingInfo DisplaySetting
        {
            get { return GetProperty(DisplaySettingProperty); }
            set { SetProperty(DisplaySettingProperty, value); }
        }

        /// <summary>
        /// There is no separate position property here: the designer's position is the one nested
        /// in NormalInfo, so NormalInfo must be set before this is read.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return NormalInfo.Position; }
        }

        public override Type ViewType { get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.Scale); } }

        #region IScaleModel Members
        /// <summary>
        /// Explicit interface members return the same concrete children, typed as their interfaces.
        /// </summary>
        IScaleNormalModel IScaleModel.NormalInfo { get { return NormalInfo; } }
        Hmi.Components.Graphicses.DisplaySetting.IDisplaySettingModel IScaleModel.DisplaySetting { get { return DisplaySetting; } }
        #endregion

        /// <summary>
        /// The component id is handed to the data portal, which runs the child-create path of this
        /// type; the parameterless override below then builds the sub-objects.
        /// </summary>
        public static ScaleInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<ScaleInfo>(new object[] {componentId});
        }

        /// <summary>
        /// Sub-objects are built first and the base runs last, so base creation logic can already
        /// rely on NormalInfo and DisplaySetting being present.
        /// </summary>
        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the private setters assign the new children without
            // running CSLA authorization and rule checks during construction.
            using (BypassPropertyChecks)
            {
                NormalInfo = ScaleNormalInfo.CreateAsChild();
                DisplaySetting = DisplaySettingInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Builds the root XAML element, named after ViewType (for example "Scale"), in the custom
        /// namespace. It declares that namespace under the fsSharps prefix and makes the standard
        /// WPF presentation namespace the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + ViewType.Name
                , new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.example/xaml/presentation")
                , new XAttribute(XName.Get("xmlns"), "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                );
        }

        /// <summary>
        /// Only the lock flag gets special naming: its attribute name is moved into the custom
        /// namespace, while every other relation uses the base name unchanged.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        /// <summary>
        /// Each relation pairs a model property with a WPF dependency property, and
        /// SetUIPropertyValue and GetUIPropertyValue below handle exactly these pairs before
        /// deferring to the base.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, System.Windows.FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, System.Windows.FrameworkElement.HeightProperty));
            // X and Y map to Canvas.Left and Canvas.Top, which are attached properties, hence the
            // flag.
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, System.Windows.Controls.Canvas.LeftProperty,
                isAttachedProperty: true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, System.Windows.Controls.Canvas.TopProperty,
                isAttachedProperty: true));
            // The lock flag is also attached, and it is matched by its UI property rather than its
            // model property in the get and set methods.
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, isAttachedProperty: true));


            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Incoming values are turned into text and parsed, so a double 12.5 becomes "12.5" and
        /// then 12.5 again. Parsing uses the current culture; a null value or non-numeric text
        /// throws instead of being ignored.
        /// </summary>
        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                NormalInfo.Position.Width = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                NormalInfo.Position.Height = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                NormalInfo.Position.X = double.Parse(value.ToString());
                return;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                NormalInfo.Position.Y = double.Parse(value.ToString());
                return;
            }
            // Matched on the UI side, so any relation whose UI property is the design-time lock
            // flag sets IsLocked, whatever its model property is.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                NormalInfo.Position.IsLocked =
                    bool.Parse(value.ToString());
                return;
            }
            // Relations not handled above fall through to the base implementation.
            base.SetUIPropertyValue(relation, value);
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue. The values are returned boxed, and the same five relations
        /// are checked in the same order.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
            if (relation.ModelProperty == GraphicsPosition.WidthProperty)
            {
                return NormalInfo.Position.Width;
            }
            if (relation.ModelProperty == GraphicsPosition.HeightProperty)
            {
                return NormalInfo.Position.Height;
            }
            if (relation.ModelProperty == GraphicsPosition.XProperty)
            {
                return NormalInfo.Position.X;
            }
            if (relation.ModelProperty == GraphicsPosition.YProperty)
            {
                return NormalInfo.Position.Y;
            }
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return NormalInfo.Position.IsLocked;
            }
            return base.GetUIPropertyValue(relation);
        }

        /// <summary>
        /// With X=10, Y=20, Width=100 and Height=30, the result is the name with id followed by ":
        /// [&lt;scale type text&gt;:10,20,100,30]". The type text comes from the resource enum
        /// converter.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            StringBuilder name = new StringBuilder();
            name.Append(ComponentNameWithId);
            // Without NormalInfo, only the name with id is used, because both the type and the
            // position come from it.
            if (NormalInfo != null)
            {
                name.Append(": ");
                name.AppendFormat("[{0}:{1},{2},{3},{4}]", ResourceEnumTextConverter.Instance.Convert(NormalInfo.ScaleType)
                    , NormalInfo.Position.X, NormalInfo.Position.Y, NormalInfo.Position.Width, NormalInfo.Position.Height);
            }
            DisplayName = name.ToString();
        }

        #region Model Logic
        /// <summary>
        /// Calls the base first, then refreshes the name and icon when the position object itself
        /// changed, or when a Position or ScaleType property change bubbled up.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if (NormalInfo != null)
            {
                // Comparing by property name means any child that reports a change named Position
                // or ScaleType also triggers the refresh.
                if (e.ChildObject == NormalInfo.Position
                    || (e.PropertyChangedArgs != null
                    && (e.PropertyChangedArgs.PropertyName == ScaleNormalInfo.PositionProperty.Name
                    || e.PropertyChangedArgs.PropertyName == ScaleNormalInfo.ScaleTypeProperty.Name)))
                {
                    UpdateDisplayName();
                    UpdateIconKey();
                }
            }
        }

        /// <summary>
        /// Maps each scale type to an icon resource key. NormalInfo must be set, because it is read
        /// without a null check.
        /// </summary>
        protected override void UpdateIconKeyCore()
        {
            string key = string.Empty;
            switch (NormalInfo.ScaleType)
            {
                case ScaleType.Horizontal:
                    key = "Icon.FenviDor.HorizontalScale";
                    break;
                case ScaleType.Vertical:
                    key = "Icon.FenviDor.VerticalScale";
                    break;
                case ScaleType.Arc:
                    key = "Icon.FenviDor.ArcScale";
                    break;
                case ScaleType.Circle:
                    key = "Icon.FenviDor.RoundScale";
                    break;
                // A scale type outside the four listed values throws, and IconKey keeps its
                // previous value.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            IconKey = key;
        }
        #endregion

        #region DataPortal_XXXX
        /// <summary>
        /// Counterpart of CreateAsChild for loading: the DTO is passed to the data portal, which
        /// runs Child_Fetch below.
        /// </summary>
        public static ScaleInfo FetchAsChild(ScaleInfoDto scaleInfoDto)
        {
            return DataPortal.FetchChild<ScaleInfo>(scaleInfoDto);
        }

        /// <summary>
        /// A null DTO throws. A null sub-DTO leaves that child property unassigned, because
        /// Child_Create is not part of the fetch path.
        /// </summary>
        [Obfuscation]
        private void Child_Fetch(ScaleInfoDto scaleInfoDto)
        {
            if (scaleInfoDto == null)
                throw new ArgumentNullException("scaleInfoDto");

            using (BypassPropertyChecks)
            {
                // Each child is rebuilt from its own DTO before the base fetch runs, so the base
                // sees the loaded children.
                if (scaleInfoDto.NormalInfo != null)
                {
                    NormalInfo = ScaleNormalInfo.FetchAsChild(scaleInfoDto.NormalInfo);
                }
                if (scaleInfoDto.DisplaySetting != null)
                {
                    DisplaySetting = DisplaySettingInfo.FetchAsChild(scaleInfoDto.DisplaySetting);
                }
            }
            base.Child_Fetch(scaleInfoDto);
        }

        /// <summary>
        /// Fills the given DTO in place and returns that same instance. It creates sub-DTOs only
        /// when they are missing and reuses them otherwise.
        /// </summary>
        public ScaleInfoDto Save(ScaleInfoDto scaleInfoDto)
        {
            if (scaleInfoDto == null)
                throw new ArgumentNullException("scaleInfoDto");
            if (NormalInfo != null)
            {
                // When NormalInfo is null, the DTO's existing NormalInfo part is left as it was
                // rather than cleared.
                if (scaleInfoDto.NormalInfo == null)
                    scaleInfoDto.NormalInfo = new ScaleNormalInfoDto();
                NormalInfo.Save(scaleInfoDto.NormalInfo);
            }
            if (DisplaySetting != null)
            {
                if (scaleInfoDto.DisplaySetting == null)
                    scaleInfoDto.DisplaySetting = new DisplaySettingInfoDto();
                DisplaySetting.Save(scaleInfoDto.DisplaySetting);
            }
            // Base fields are written after the children, into the same DTO object.
            base.Save(scaleInfoDto);
            return scaleInfoDto;
        }
        #endregion

    }
}
