/*
 * Models the media player component placed on an HMI design surface, holding its player settings
 * and its display settings, which include position and size, as CSLA child objects. Creation
 * builds defaults from the current project's device service; FetchAsChild loads from a
 * MediaPlayerDto and Save writes back to one, and each step defers to ComponentBase for the shared
 * component data. The designer's Position is DisplaySettings.Position, and a set of UI property
 * relations ties those values to Canvas and design-time properties. SetUIPropertyValue and
 * GetUIPropertyValue move values between the view and the model along those relations, and further
 * overrides supply the XAML root element, icon key and display name.
 */
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Text;
using System.Windows.Controls;
using System.Xml.Linq;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.Parts.MediaPlayerPart
{
    [Serializable]
    [ResourceKey("HMI_Component_MediaPlayer")]
    public class MediaPlayerInfo : ComponentBase<MediaPlayerInfo>, IMediaPlayerModel
    {
        #region Properties

        public static readonly PropertyInfo<MediaPlayerNormalData> NormalSettingsProperty =
            RegisterProperty<MediaPlayerNormalData>(c => c.NormalSettings, RelationshipTypes.Child);

        [NotNull]
        public MediaPlayerNormalData NormalSettings
        {
            get
            {
                return GetProperty(NormalSettingsProperty);
            }
            // The private setter means only create and fetch replace this object; callers edit the
            // instance they get back.
            private set
            {
                SetProperty(NormalSettingsProperty, value);
            }
        }

        public static readonly PropertyInfo<DisplaySettingsWithConditionModelInfo> DisplaySettingsProperty =
            RegisterProperty<DisplaySettingsWithConditionModelInfo>(c => c.DisplaySettings, RelationshipTypes.Child);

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

        #endregion

        #region Factory Methods

        /// <summary>
        /// Hands componentId to the data portal as the create criteria; the Child_Create override
        /// below sets the defaults.
        /// </summary>
        public static MediaPlayerInfo CreateAsChild(int componentId)
        {
            return DataPortal.CreateChild<MediaPlayerInfo>(componentId);
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
                #region Settings for MediaPlayer

                // The project's device service is needed to build both word addresses below, so a
                // project must be open when a media player is created.
                var services = HmiServices.ProjectService.CurrentProject?.Services;
                NormalSettings = new MediaPlayerNormalData
                {
                    BackgroundColor = "#FF80C5FF",
                    PathAddress = AddressData.CreateWord(services.DeviceService, DataType.UInt16, true),
                    ControlAddress = AddressData.CreateWord(services.DeviceService, DataType.UInt16, true)
                };
                // Both addresses hide their data-type selector and are sized in words: the path
                // address takes 50 words and the control address 10, with AddressLength equal to
                // OccupiedWord in each.
                NormalSettings.PathAddress.IsDataTypeVisibility = false;
                NormalSettings.PathAddress.OccupiedWord = 50;
                NormalSettings.PathAddress.AddressLength = 50;
                NormalSettings.ControlAddress.IsDataTypeVisibility = false;
                NormalSettings.ControlAddress.OccupiedWord = 10;
                NormalSettings.ControlAddress.AddressLength = 10;

                #endregion

                #region Display Setting

                // The same false argument is passed here and to FetchAsChild in Child_Fetch, so
                // created and loaded display settings are built alike; a new component then starts
                // at 500 by 360.
                DisplaySettings = DisplaySettingsWithConditionModelInfo.CreateAsChild(false);
                DisplaySettings.Position.Width = 500;
                DisplaySettings.Position.Height = 360;

                #endregion
            }

            // Called after both children exist, so the base creation logic sees a complete
            // component.
            base.Child_Create();
        }

        public static MediaPlayerInfo FetchAsChild(MediaPlayerDto dto)
        {
            return DataPortal.FetchChild<MediaPlayerInfo>(dto);
        }

        [UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(MediaPlayerDto dto)
        {
            // A null DTO is rejected before any field is read.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            using (BypassPropertyChecks)
            {
                // A section missing from the DTO leaves the matching property as it was rather
                // than clearing it.
                if (dto.NormalSettings != null)
                {
                    // NormalSettings is copied through its constructor, not fetched through the
                    // data portal as DisplaySettings is.
                    NormalSettings = new MediaPlayerNormalData(dto.NormalSettings);
                }

                if (dto.DisplaySettings != null)
                {
                    DisplaySettings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto.DisplaySettings, false);
                }
            }

            // The shared component fields are loaded last, after the part-specific settings.
            base.Child_Fetch(dto);
        }

        /// <summary>
        /// Fills the given DTO and returns that same instance, so callers may chain the call or
        /// ignore the result.
        /// </summary>
        public MediaPlayerDto Save(MediaPlayerDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // DisplaySettings writes into an existing DTO, so one is created when missing;
            // NormalSettings instead produces a fresh DTO through SaveTo, which replaces whatever
            // was there.
            if (dto.DisplaySettings == null)
            {
                dto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();
            }

            DisplaySettings.Save(dto.DisplaySettings);
            dto.NormalSettings = NormalSettings.SaveTo();

            // The base class adds the shared component fields to the same DTO.
            base.Save(dto);

            return dto;
        }

        #endregion

        #region Implementation of IGraphicModel

        /// <summary>
        ///     Gets graphic definition.
        /// </summary>
        public override GraphicType GraphicType => GraphicTypes.MediaPlayer;

        /// <summary>
        ///     Gets editable graphics position.
        /// </summary>
        public override IEditableGraphicsPosition Position => DisplaySettings.Position;

        /// <summary>
        ///     Gets view type.
        /// </summary>
        public override Type ViewType => typeof(MediaPlayer);

        #endregion

        #region Implementation of IMediaPlayerModel

        /// <summary>
        /// The explicit implementation returns the concrete child under its interface type, so
        /// users of IMediaPlayerModel see the same instance this class edits.
        /// </summary>
        IMediaPlayerNormalModel IMediaPlayerModel.NormalSettings
        {
            get
            {
                return NormalSettings;
            }
        }

        IDisplaySettingsWithConditionModel IMediaPlayerModel.DisplaySettings
        {
            get
            {
                return DisplaySettings;
            }
        }

        #endregion

        #region Overrides of ComponentBase<MediaPlayerInfo>

        /// <summary>
        /// Builds an empty root element whose local name is the view type's name, MediaPlayer, in
        /// the component namespace, declaring that namespace under the fsSharps prefix and the WPF
        /// presentation namespace as the default.
        /// </summary>
        protected override XElement GetViewXamlNode()
        {
            return new XElement(
                XNamespace.Get("http://schemas.hmivendor.example/xaml/presentation") + ViewType.Name,
                new XAttribute(XNamespace.Xmlns + "fsSharps", "http://schemas.hmivendor.example/xaml/presentation"),
                new XAttribute("xmlns", "http://schemas.microsoft.com/winfx/2006/xaml/presentation"));
        }

        /// <summary>
        ///     Adds property relations between gui properties and model properties.
        /// </summary>
        /// <param name="relations">
        ///     The relations.
        /// </param>
        protected override void AddUiPropertiesRelation(Collection<UIPropertyRelation> relations)
        {
            // Width and height map to the Canvas sizes, X and Y to Canvas.Left and Canvas.Top, and
            // the lock flag to the design-time IsLocked property; these are added before the base
            // class adds its own relations.
            relations.Add(new UIPropertyRelation(GraphicsPosition.WidthProperty, Canvas.WidthProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.HeightProperty, Canvas.HeightProperty));
            relations.Add(new UIPropertyRelation(GraphicsPosition.XProperty, Canvas.LeftProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.YProperty, Canvas.TopProperty, true));
            relations.Add(new UIPropertyRelation(GraphicsPosition.IsLockedProperty,
                DesignTimeProperties.IsLockedProperty, true));

            base.AddUiPropertiesRelation(relations);
        }

        public override void SetUIPropertyValue(UIPropertyRelation relation, object value)
        {
            // Values arrive as objects and go through ToString and Parse, so a boxed 500.0 becomes
            // "500" and then 500; text that does not parse throws FormatException, and a null
            // value throws NullReferenceException.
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
                // The lock relation is matched by its UI property, while the four position cases
                // above are matched by their model property.
                DisplaySettings.Position.IsLocked = bool.Parse(value.ToString());
            }
            else
            {
                // Any other relation is left to the base class.
                base.SetUIPropertyValue(relation, value);
            }
        }

        /// <summary>
        /// Mirrors SetUIPropertyValue with the same order of checks, returning the boxed values
        /// straight from DisplaySettings.Position.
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

        protected override XName GetXamlAttributeName(UIPropertyRelation relation)
        {
            // Only the lock attribute is moved into the component namespace, by taking the text of
            // the base name, so it is written as a namespaced attribute in the XAML; all other
            // attributes keep the base name.
            if (relation.UIProperty == DesignTimeProperties.IsLockedProperty)
            {
                return XNamespace.Get("http://schemas.hmivendor.example/xaml/presentation") + base.GetXamlAttributeName(relation).ToString();
            }
            return base.GetXamlAttributeName(relation);
        }

        protected override void UpdateIconKeyCore()
        {
            // The icon key is fixed and the same for every media player.
            IconKey = "Icon.FenviDor.MediaPlayer";
        }

        protected override void UpdateDisplayNameCore()
        {
            // The display name is just ComponentNameWithId; the StringBuilder receives a single
            // append.
            StringBuilder sb = new StringBuilder();
            sb.Append(ComponentNameWithId);
            DisplayName = sb.ToString();
        }

        #endregion
    }
}
