namespace FenviDor.GraphicsDesigner.PublicProperty
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Caliburn.Micro;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Services;

    public partial class PublicPropertyViewModel : FenviDor.View.DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Opens the common properties of the selected graphics on a new model that holds the
        /// "unchanged" markers, with every section shown; FunOk then applies each section to the
        /// graphics of the kinds it handles.
        /// </summary>
        public PublicPropertyViewModel(IEnumerable<IGraphic> selectedGraphics)
            : base(PublicPropertyInfo.CreateAsChild())
        {
            SetSelectedGraphics(selectedGraphics);
            FontLibraryVisibility = Visibility.Visible.ToString();
            FontVisibility = Visibility.Visible.ToString();
            PositionVisibility = Visibility.Visible.ToString();
            DisplaySetVisibility = Visibility.Visible.ToString();
            ErrorVisible = Visibility.Collapsed.ToString();

            // A typed width or height is clamped to the range that every selected graphic accepts.
            var graphics = (selectedGraphics ?? Enumerable.Empty<IGraphic>()).ToList();
            if (graphics.Count > 0)
            {
                DmodelMinWidth = graphics.Max(g => g.Position.MinWidth);
                DmodelMaxWidth = graphics.Min(g => g.Position.MaxWidth);
                DmodelMinHeight = graphics.Max(g => g.Position.MinHeight);
                DmodelMaxHeight = graphics.Min(g => g.Position.MaxHeight);
            }

            InitializeFontOptions();
            LoadAvailableColors();
            FontIsEnabled = Model.UseModifyFont;
            DisCondEnabled = Model.UseDisplayCondition;

            // The condition section edits the model's own settings, loaded as 027's
            // DisplaySettingsWithConditionViewModel loads them.
            var serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;
            if (serviceContainer != null)
            {
                SettingsWithoutPosition.Model = Torvoto.Infrastructure.IoC.Resolve<DisplaySettingsWithoutPositionInfo>().Load(
                    Model.Settings,
                    serviceContainer.DeviceService,
                    serviceContainer.AddressLabelService);
                if (SettingsWithoutPosition.Model != null)
                {
                    SettingsWithoutPosition.Model.CanOutputSettings = IsOutputVisible;
                }
                ScreenExtensions.TryActivate(SettingsWithoutPosition);
            }

            Model.PropertyChanged += OnModelPropertyChanged;
            Model.ChildChanged += OnChildChanged;
        }
    }
}
