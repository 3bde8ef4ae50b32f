/*
 * Defines a bindable font, alignment, position and display-condition settings object built on CSLA
 * managed properties, where each public property reads and writes its value through a static
 * PropertyInfo key. Instances are meant to be made through CreateAsChild, which goes through the
 * CSLA data portal so that Child_Create fills in the starting values. Those values include a new
 * child GraphicsPosition and a display-settings object whose condition is always in effect. The
 * property-change overrides pass straight to the base class, so change notification works exactly
 * as XmlModelBase defines it.
 */
using Csla;
using Csla.Core;
using FenviDor.GraphicsDesign;
using FenviDor.Model;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.OutputSettings;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    /// <summary>
    /// Inherits the CSLA field storage, dirty tracking and change notification used by every
    /// property below through XmlModelBase.
    /// </summary>
    public class PublicPropertyInfo : XmlModelBase<PublicPropertyInfo>
    {
        /// <summary>
        /// CSLA reads the property name from the lambda, so the lambda must name the matching
        /// public property for GetProperty and SetProperty to hit the right field.
        /// </summary>
        public static readonly PropertyInfo<bool> UseModifyFontProperty = RegisterProperty<bool>(c => c.UseModifyFont);
        public static readonly PropertyInfo<bool> UseFontStyleProperty = RegisterProperty<bool>(c => c.UseFontStyle);
        public static readonly PropertyInfo<string> FontStyleNameProperty = RegisterProperty<string>(c => c.FontStyleName);
        public static readonly PropertyInfo<string> FontNameProperty = RegisterProperty<string>(c => c.FontName);
        public static readonly PropertyInfo<string> FontSizeProperty = RegisterProperty<string>(c => c.FontSize);
        /// <summary>
        /// Bold and italic are stored as integers rather than booleans, and Child_Create starts
        /// both at -1.
        /// </summary>
        public static readonly PropertyInfo<int> IsBoldProperty = RegisterProperty<int>(c => c.IsBold);
        public static readonly PropertyInfo<int> IsItalicProperty = RegisterProperty<int>(c => c.IsItalic);
        public static readonly PropertyInfo<string> FontColorProperty
        = RegisterProperty<string>(c => c.FontColor);
        public static readonly PropertyInfo<int> AlignmentProperty
            = RegisterProperty<int>(c => c.Alignment);
        /// <summary>
        /// The X, Y, width and height strings are registered with the Child relationship type even
        /// though they hold plain text, while Position holds a separate GraphicsPosition object.
        /// </summary>
        public static readonly PropertyInfo<string> PositionXProperty
            = RegisterProperty<string>(c => c.PositionX, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> PositionYProperty
            = RegisterProperty<string>(c => c.PositionY, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> PositionWidthProperty
            = RegisterProperty<string>(c => c.PositionWidth, RelationshipTypes.Child);
        public static readonly PropertyInfo<string> PositionHeightProperty
            = RegisterProperty<string>(c => c.PositionHeight, RelationshipTypes.Child);
        /// <summary>
        /// Registered as a Child relationship so that CSLA treats the assigned GraphicsPosition as
        /// a child of this object.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty
            = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

        public static readonly PropertyInfo<bool> UseDisplayConditionProperty = RegisterProperty<bool>(c => c.UseDisplayCondition);
        /// <summary>
        /// Registered as a child in the same way as Position, and Child_Create fills it with the
        /// default display settings.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithoutPositionData> SettingsProperty = RegisterProperty<DisplaySettingsWithoutPositionData>(c => c.Settings, RelationshipTypes.Child);
        /// <summary>
        /// Child_Create sets none of the four size limits, so a new instance keeps the double
        /// default of 0 for each.
        /// </summary>
        public static readonly PropertyInfo<double> PositionMinWidthProperty = RegisterProperty<double>(c => c.PositionMinWidth);
        public static readonly PropertyInfo<double> PositionMaxWidthProperty = RegisterProperty<double>(c => c.PositionMaxWidth);
        public static readonly PropertyInfo<double> PositionMinHeightProperty = RegisterProperty<double>(c => c.PositionMinHeight);
        public static readonly PropertyInfo<double> PositionMaxHeightProperty = RegisterProperty<double>(c => c.PositionMaxHeight);
        /// <summary>
        /// Each accessor below calls GetProperty or SetProperty with its key, so a set runs through
        /// CSLA's checks and change events unless it happens inside BypassPropertyChecks.
        /// </summary>
        public bool UseModifyFont
        {
            get { return GetProperty(UseModifyFontProperty); }
            set { SetProperty(UseModifyFontProperty, value); }
        }

        public bool UseFontStyle
        {
            get { return GetProperty(UseFontStyleProperty); }
            set { SetProperty(UseFontStyleProperty, value); }
        }
        public string FontStyleName
        {
            get { return GetProperty(FontStyleNameProperty); }
            set { SetProperty(FontStyleNameProperty, value); }
        }
        public string FontName
        {
            get { return GetProperty(FontNameProperty); }
            set { SetProperty(FontNameProperty, value); }
        }
        public string FontSize
        {
            get { return GetProperty(FontSizeProperty); }
            set { SetProperty(FontSizeProperty, value); }
        }
        public int IsBold
        {
            get { return GetProperty(IsBoldProperty); }
            set { SetProperty(IsBoldProperty, value); }
        }
        public int IsItalic
        {
            get { return GetProperty(IsItalicProperty); }
            set { SetProperty(IsItalicProperty, value); }
        }
        public string FontColor
        {
            get { return GetProperty(FontColorProperty); }
            set { SetProperty(FontColorProperty, value); }
        }
        public int Alignment
        {
            get { return GetProperty(AlignmentProperty); }
            set { SetProperty(AlignmentProperty, value); }
        }
        public string PositionX
        {
            get { return GetProperty(PositionXProperty); }
            set { SetProperty(PositionXProperty, value); }
        }
        public string PositionY
        {
            get { return GetProperty(PositionYProperty); }
            set { SetProperty(PositionYProperty, value); }
        }
        public string PositionWidth
        {
            get { return GetProperty(PositionWidthProperty); }
            set { SetProperty(PositionWidthProperty, value); }
        }
        public string PositionHeight
        {
            get { return GetProperty(PositionHeightProperty); }
            set { SetProperty(PositionHeightProperty, value); }
        }
        /// <summary>
        /// New instances start with a GraphicsPosition made by its own CreateAsChild, so Position
        /// is not null after creation.
        /// </summary>
        public GraphicsPosition Position
        {
            get { return GetProperty(PositionProperty); }
            set { SetProperty(PositionProperty, value); }
        }

        public bool UseDisplayCondition
        {
            get { return GetProperty(UseDisplayConditionProperty); }
            set { SetProperty(UseDisplayConditionProperty, value); }
        }
        /// <summary>
        /// Assigning a new object here replaces the whole settings child rather than editing the
        /// current one.
        /// </summary>
        public DisplaySettingsWithoutPositionData Settings
        {
            get { return GetProperty(SettingsProperty); }
            set { SetProperty(SettingsProperty, value); }
        }
        public double PositionMinWidth
        {
            get { return GetProperty(PositionMinWidthProperty); }
            set { SetProperty(PositionMinWidthProperty, value); }
        }
        public double PositionMaxWidth
        {
            get { return GetProperty(PositionMaxWidthProperty); }
            set { SetProperty(PositionMaxWidthProperty, value); }
        }
        public double PositionMinHeight
        {
            get { return GetProperty(PositionMinHeightProperty); }
            set { SetProperty(PositionMinHeightProperty, value); }
        }
        public double PositionMaxHeight
        {
            get { return GetProperty(PositionMaxHeightProperty); }
            set { SetProperty(PositionMaxHeightProperty, value); }
        }

        #region Factory Methods

        /// <summary>
        /// Goes through the data portal instead of a constructor so that CSLA marks the object as a
        /// child and calls Child_Create on it.
        /// </summary>
        public static PublicPropertyInfo CreateAsChild()
        {
            return Csla.DataPortal.CreateChild<PublicPropertyInfo>();
        }
        /// <summary>
        /// Runs once when CreateAsChild creates the object, writing the starting values before the
        /// base creation logic runs.
        /// </summary>
        protected override void Child_Create()
        {
            // The defaults are written inside BypassPropertyChecks so the assignments skip the
            // authorization and rule processing that SetProperty normally runs.
            using (BypassPropertyChecks)
            {
                Alignment = -1;
                FontColor = "#00FFFFFF";
                FontName = "-1";
                FontSize = "";
                IsBold = -1;
                IsItalic = -1;
                // Builds the position as a child through its own factory so it gets the same
                // data-portal creation as this object.
                Position = GraphicsPosition.CreateAsChild();

                // The starting condition is EffectiveTypeDto.Always, and output is switched off
                // with CanOutputSettings false and OutputSettings left null.
                this.Settings = new DisplaySettingsWithoutPositionData(new DisplaySettingsWithoutPositionDto()
                {
                    ConditionControl = new ConditionControlDto() { EffectiveType = EffectiveTypeDto.Always },
                    CanOutputSettings = false,
                    OutputSettings = null
                });
            }
            // Called after the defaults are in place so the base creation step sees the filled-in
            // values and not empty ones.
            base.Child_Create();

        }

        /// <summary>
        /// Only forwards to the base, so property-changing notification is the same as in
        /// XmlModelBase.
        /// </summary>
        protected override void OnPropertyChanging(string propertyName)
        {
            base.OnPropertyChanging(propertyName);
        }

        /// <summary>
        /// Also only forwards to the base, so listeners get the usual property-changed events for
        /// every managed property.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
        }


        #endregion
    }


}
