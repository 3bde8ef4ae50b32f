/*
 * Keeps the design-time model of a G-code editor component as a CSLA child business object made of
 * five child parts: normal editor settings, display settings that carry the on-canvas position,
 * keyboard data, font data and extended properties. New instances come from CreateAsChild, which
 * goes through the DataPortal into Child_Create to fill in defaults. Stored instances come from
 * FetchAsChild and Child_Fetch, which rebuild the parts from a GCodeEditorInfoDto, and Save writes
 * them back into such a DTO. The designer reads and writes width, height, X, Y and the lock flag
 * through UI property relations, and all of these go to the one Position object inside
 * DisplaySettings.
 */
namespace FenviDor.Components.Parts.GCodeEditor
{
    using Csla;
    using Csla.Core;
    using Torvoto.Annotations;
    using Torvoto.Obdetor.Commons.Windows;
    using FenviDor.Components.Parts.GCodeEditorPart;
    using FenviDor.Components.Parts.NumericCharNewPart;
    using FenviDor.Components.Parts.NumericCharPart;
    using FenviDor.GraphicsDesign;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
    using FenviDor.Hmi.Models.Font;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Window;
    using FenviDor.Models;
    using FenviDor.Hmi.Components.Parts.NumericCharPart;
    using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Xml.Linq;

    using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
    using KeyBoardSetting = FenviDor.Components.Common.KeyBoardSetting;

    [Serializable]
    [ResourceKey("FenviDor.GCodeEditor.gCodeEditor")]
    public class GCodeEditorInfo :
        ComponentBase<GCodeEditorInfo>,
        IGCodeEditorModels
    {
        #region Constructors

        /// <summary>
        /// Sets no child property, so an instance has its parts only after the DataPortal runs
        /// Child_Create or Child_Fetch through the factory methods.
        /// </summary>
        public GCodeEditorInfo()
        {
        }
        #endregion

        #region Business Properties
        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats the value as a child object
        /// whose state is tracked together with this parent; the other child properties below are
        /// registered the same way.
        /// </summary>
        public static readonly PropertyInfo<GCodeEditorNormalInfo> GCodeEditorNormalInfoProperty =
             RegisterProperty<GCodeEditorNormalInfo>(c => c.GCodeEditorNormalInfo, RelationshipTypes.Child);
        /// <summary>
        /// The setter is private, so this part is assigned only by Child_Create and Child_Fetch
        /// inside this class.
        /// </summary>
        [NotNull]
        public GCodeEditorNormalInfo GCodeEditorNormalInfo
        {
            get { return GetProperty(GCodeEditorNormalInfoProperty); }
            private set { SetProperty(GCodeEditorNormalInfoProperty, value); }
        }
        /// <summary>
        /// The setter is public, so callers can replace or clear the keyboard data; Save checks it
        /// for null before writing it out.
        /// </summary>
        public static readonly PropertyInfo<NumericCharKeyBoardData> KeyBoardDataProperty =
             RegisterProperty<NumericCharKeyBoardData>(c => c.KeyBoardData, RelationshipTypes.Child);
        public NumericCharKeyBoardData KeyBoardData
        {
            get { return GetProperty(KeyBoardDataProperty); }
            set { SetProperty(KeyBoardDataProperty, value); }
        }

        public static readonly PropertyInfo<NewFontWithPostionData> FontDataProperty =
            RegisterProperty<NewFontWithPostionData>(c => c.FontData, RelationshipTypes.Child);

        public NewFontWithPostionData FontData
        {
            get { return GetProperty(FontDataProperty); }
            set { SetProperty(FontDataProperty, value); }
        }
        public static readonly PropertyInfo<ExtendedPropertiesInfo> ExtendedPropertiesInfoProperty =
            RegisterProperty<ExtendedPropertiesInfo>(c => c.ExtendedPropertiesInfo, RelationshipTypes.Child);

        public ExtendedPropertiesInfo ExtendedPropertiesInfo
        {
            get { return GetProperty(ExtendedPropertiesInfoProperty); }
            set { SetProperty(ExtendedPropertiesInfoProperty, value); }
        }

/// <summary>
/// Its Position backs the Position override and every width, height, X, Y and lock relation handled
/// further down.
/// </summary>
public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);
        [NotNull]
        public DisplaySettingsWithConditionModelInfo DisplaySettings
        {
            get { return GetProperty(DisplaySettingsProperty); }
            private set { SetProperty(DisplaySettingsProperty, value); }
        }
        #endregion

        #region IGCodeEditorModels
        /// <summary>
        /// These explicit implementations expose each concrete child through the IGCodeEditorModels
        /// interface type and offer getters only.
        /// </summary>
        IDisplaySettingsWithConditionModel IGCodeEditorModels.DisplaySettings
        {
            get { return DisplaySettings; }
        }

        IGCodeEditorNormalModel IGCodeEditorModels.NormalInfo
        {
            get { return this.GCodeEditorNormalInfo; }
        }

        FenviDor.Hmi.Font.INewFontWithPostion IGCodeEditorModels.FontData
        {
            get { return FontData; }
        }

        INumericCharKeyBoard IGCodeEditorModels.KeyBoardData
        {
            get { return KeyBoardData; }
        }

        IGCodeExtendedPropertiesModel IGCodeEditorModels.ExtendedProperties
        {
            get { return this.ExtendedPropertiesInfo; }
        }
        #endregion

        #region Factory Methods
        public static GCodeEditorInfo CreateAsChild(int componentId)
        {

            return DataPortal.CreateChild<GCodeEditorInfo>(componentId);
        }
        /// <summary>
        /// Runs inside BypassPropertyChecks so that setting the defaults does not trigger CSLA rule
        /// or authorization checks. It gives a new editor a 500 by 360 area, a popup keyboard and
        /// the project's default font name.
        /// </summary>
        protected override void Child_Create()

        {
            using (BypassPropertyChecks)
            {
                GCodeEditorNormalInfo = FenviDor.Components.Parts.GCodeEditor.GCodeEditorNormalInfo.CreateAsChild();
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = 500d;
                DisplaySettings.Position.Height = 360d;
                // Takes the current project's keyboard windows, orders them by Settings.Id and
                // picks the one whose Id is 6. The null-conditional chain yields null when no
                // project is open or no window matches, and the id then falls back to Guid.Empty.
                var setting = HmiServices.ProjectService.CurrentProject?.Services.WindowService.WindowManager.GetWindows(WindowType.Keyboard).OrderBy(t => t.Settings.Id).FirstOrDefault(p => p.Settings.Id == 6)?.Settings;
                var keyboardUniqueId = setting?.UniqueId ?? Guid.Empty;
                // The same window id is used for both the number keyboard and the character
                // keyboard, with automatic placement, touch-control mode, InputOrder 1 and Group
                // 1.
                this.KeyBoardData = new NumericCharKeyBoardData(new NumericCharKeyBoardDto
                {
                    KeyBoard = new KeyBoardSetting.KeyBoardConfigDto
                    {
                        UsePopKeyBoard = SettingPopKeyDto.Yes,
                        KeyBoardSetting = new KeyBoardSetting.KeyBoardSettingDto
                        {
                            NumberKeyBoardId = keyboardUniqueId,
                            CharKeyBoardId = keyboardUniqueId,
                            KeyBoardPosition = SettingKeyPositionDto.Auto
                        },
                        KeyMode = KeyModeDto.TouchControl,
                    },
                    InputOrder = 1,
                    Group = 1
                });
                // Starts from the font DTO defaults and then overrides only the font name with the
                // name from the project's global configuration. With no current project, the name
                // is set to null.
                this.FontData = new NewFontWithPostionData(FenviDor.Font.NewFontWithPostionDto.Default());
                this.FontData.FontWithStyle.Font.FontName = HmiServices.ProjectService.CurrentProject?.Services.GlobalConfigurationService.GetFontNameByFontLibType();
                ExtendedPropertiesInfo = ExtendedPropertiesInfo.CreateAsChild();
            }
            base.Child_Create();
        }
        public static GCodeEditorInfo FetchAsChild(GCodeEditorInfoDto dto)
        {
            return DataPortal.FetchChild<GCodeEditorInfo>(dto);
        }

        /// <summary>
        /// CSLA's DataPortal.FetchChild calls this method by reflection. A null DTO throws
        /// ArgumentNullException. Each part is rebuilt only when its DTO section is present.
        /// Because the constructor creates no parts and Child_Create is not run on a fetch, an
        /// absent section leaves that property unset.
        /// </summary>
        [Obfuscation(Exclude = true)]
        [UsedImplicitly]
        private void Child_Fetch(GCodeEditorInfoDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (BypassPropertyChecks)
            {
                if (dto.GCodeEditorNormalInfo != null)
                {
                    GCodeEditorNormalInfo = FenviDor.Components.Parts.GCodeEditor.GCodeEditorNormalInfo.FetchAsChild(dto.GCodeEditorNormalInfo);
                }
                if (dto.DisplaySettings != null)
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto.DisplaySettings, false);

                if (dto.KeyBoardData != null)
                    this.KeyBoardData = new NumericCharKeyBoardData(dto.KeyBoardData);

                if (dto.FontData != null)
                    this.FontData = new NewFontWithPostionData(dto.FontData);

                if (dto.ExtendedPropertiesInfo != null)
                {
                    ExtendedPropertiesInfo = FenviDor.Components.Parts.GCodeEditor.ExtendedPropertiesInfo.FetchAsChild(dto.ExtendedPropertiesInfo);
                }
            }
            base.Child_Fetch(dto);

        }
        /// <summary>
        /// Fills the DTO that the caller passes in and returns that same object. Missing sections
        /// for normal settings, display settings and extended properties are created first, so the
        /// Save call of each child has a target. Keyboard and font sections are replaced outright
        /// by SaveTo results, and only when those parts are non-null.
        /// </summary>
        public GCodeEditorInfoDto Save(GCodeEditorInfoDto dto)
        {
            #region GCodeEditor
            if (dto.GCodeEditorNormalInfo == null)
            {
                dto.GCodeEditorNormalInfo = new GCodeEditorNormalInfoDto();
            }

            GCodeEditorNormalInfo.Save(dto.GCodeEditorNormalInfo);
            #endregion
            if (dto.DisplaySettings == null)
                dto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            DisplaySettings.Save(dto.DisplaySettings);
            if (this.KeyBoardData != null)
            {
                // When the popup keyboard is on but no character keyboard id is set, this repeats
                // the keyboard-window lookup from Child_Create and writes the result into the
                // model itself, not only into the DTO. The number keyboard id is left unchanged.
                if (this.KeyBoardData.KeyBoard.UsePopKeyBoard == SettingPopKey.Yes
                    && this.KeyBoardData.KeyBoard.KeyBoardSetting.CharKeyBoardId == Guid.Empty)
                {
                    var setting = HmiServices.ProjectService.CurrentProject?.Services.WindowService.WindowManager.GetWindows(WindowType.Keyboard).OrderBy(t => t.Settings.Id).FirstOrDefault(p => p.Settings.Id == 6)?.Settings;
                    var keyboardUniqueId = setting?.UniqueId ?? Guid.Empty;
                    this.KeyBoardData.KeyBoard.KeyBoardSetting.CharKeyBoardId = keyboardUniqueId;
                }
                dto.KeyBoardData = this.KeyBoardData.SaveTo();
            }
            if (this.FontData != null)
                dto.FontData = this.FontData.SaveTo();
            if (dto.ExtendedPropertiesInfo == null)
            {
                dto.ExtendedPropertiesInfo = new ExtendedPropertiesInfoDto();
            }
            ExtendedPropertiesInfo.Save(dto.ExtendedPropertiesInfo);
            // The base class saves its own state after all the parts have been written.
            base.Save(dto);
            return dto;
        }
        #endregion
        #region General
        public override GraphicType GraphicType
        {
            get { return GraphicTypes.GCodeEditor; }
        }

        /// <summary>
        /// Points to the same object that DisplaySettings holds and that Save persists, so moving
        /// or resizing the component in the designer changes the stored display settings.
        /// </summary>
        public override IEditableGraphicsPosition Position
        {
            get { return DisplaySettings.Position; }
        }

        public override Type ViewType
        {
            get { return typeof(FenviDor.GraphicsDesigner.Presentation.Shapes.GCodeEditor); }
        }

        /// <summary>
        /// Builds the root XAML element, named after the view type's class name in the component's
        /// own XAML namespace. That namespace is also declared under the fsSharps prefix, and the
        /// standard WPF presentation namespace is set as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
                XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + this.ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.torvoto.com/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        /// Pairs the model's width and height with the FrameworkElement size properties, X and Y
        /// with Canvas.Left and Canvas.Top, and IsLocked with the design-time lock property, then
        /// adds the base relations.
        /// </summary>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.WidthProperty, FrameworkElement.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.HeightProperty, FrameworkElement.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPositionBase<GraphicsPosition>.IsLockedProperty, DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        /// <summary>
        /// Converts the incoming value to text and parses it, so any object whose string form is a
        /// number works. For example, a boxed 120.5 becomes "120.5" and then 120.5 for Width. The
        /// lock case is matched on the UI property, while the position cases are matched on the
        /// model property. Anything else goes to the base class.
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
        /// Mirrors SetUIPropertyValue with the same matching order and returns a boxed double, or a
        /// boxed bool for the lock flag. It falls back to the base class for all other relations.
        /// </summary>
        public override object GetUIPropertyValue(UIPropertyRelation relation)
        {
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
                return DisplaySettings.Position.X;
            }
            if (relation.ModelProperty == GraphicsPositionBase<GraphicsPosition>.YProperty)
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
        /// Only the lock attribute is moved into the component's XAML namespace, by appending the
        /// base name's string form to that namespace. All other attributes keep the name the base
        /// class gives them.
        /// </summary>
        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.torvoto.com/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }

            return base.GetXamlAttributeName(relation);
        }

        protected override void UpdateIconKeyCore()
        {
            IconKey = "Icons.16x16.FormsDesigner.GCodeEditor";
        }

        /// <summary>
        /// The display name is only ComponentNameWithId, which passes through a StringBuilder with
        /// a single append.
        /// </summary>
        protected override void UpdateDisplayNameCore()
        {
            var name = new StringBuilder();
            name.Append(ComponentNameWithId);
            this.DisplayName = name.ToString();
        }

        #endregion
    }
}
