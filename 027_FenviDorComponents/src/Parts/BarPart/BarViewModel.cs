/*
 * Conductor view model for the bar part's property dialog. It builds five tabs over one BarInfo
 * and wires them together. The generic tab gets this conductor and the display tab, so it can
 * update scale direction and height enablement. The extensional tab shares the generic model's
 * read address. The conductor also drives the scale tab's orientation flags from the bar's shape
 * and direction, reapplying them when the generic model or the display position changes while the
 * view is open.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using Torvoto;
    using System.ComponentModel;
    using Csla.Core;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.Components.Graphicses;
    using ICSharpCode.Core;
    using Caliburn.Micro;
    using FenviDor.Hmi.Models.Components.Parts.BarPart;

    [ImmutableKey("BarView")]
    public class BarViewModel : ComponentConductorBase<BarInfo>
    {
        private readonly BarScaleAndMarkViewModel _scaleVM;
        private readonly DisplaySettingsWithConditionViewModel _displayVM;

        public BarViewModel(BarInfo item)
            : base(item)
        {
            _displayVM = new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false);
            // Tab order matters because LocateItem reaches tabs by index: 0 generic, 1
            // extensional, 2 scale, 3 dynamic graph, 4 display settings.
            Items.Add(new BarGenericViewModel(Model.Generic, Model.DisplaySettings, this, _displayVM));
            Items.Add(new BarExtensionalViewModel(Model.Extensional, Model.Generic));
            _scaleVM = new BarScaleAndMarkViewModel(Model.BarScaleAndMarkInfo);
            Items.Add(_scaleVM);
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            Items.Add(_displayVM);
            // Sets the scale flags once up front, since the change handlers are only attached when
            // the view opens.
            ReSetScaleInfo();
        }

        private void BarGenericInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == BarGenericInfo.BarShapeProperty.Name || e.PropertyName == BarGenericInfo.ClavateDirectionProperty.Name || e.PropertyName == BarGenericInfo.SectorDirectionProperty.Name)
            {
                ReSetScaleInfo();
            }
        }

        private void ReSetScaleInfo()
        {
            // For a known combination exactly one flag ends true: a Clavate bar pointing Left sets
            // LeftRight, and a Sector sets Circle. Other values leave the flags as they were.
            if (Model.Generic.BarShape == BarShape.Clavate)
            {
                if(Model.Generic.ClavateDirection == BarClavateDirection.Up || Model.Generic.ClavateDirection == BarClavateDirection.Down)
                {
                    _scaleVM.LeftRight = false;
                    _scaleVM.UpDowm = true;
                    _scaleVM.Circle = false;
                }
                else if(Model.Generic.ClavateDirection == BarClavateDirection.Left || Model.Generic.ClavateDirection == BarClavateDirection.Right)
                {
                    _scaleVM.LeftRight = true;
                    _scaleVM.UpDowm = false;
                    _scaleVM.Circle = false;
                }
            }
            if (Model.Generic.BarShape == BarShape.Sector)
            {
                _scaleVM.LeftRight = false;
                _scaleVM.UpDowm = false;
                _scaleVM.Circle = true;
            }

        }
        private void DisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A position change re-runs the same flag mapping from shape and direction.
            if (e.PropertyName == DisplaySettingsWithConditionModelInfo.PositionProperty.Name)
            {
                ReSetScaleInfo();
            }
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.BarPart.TITLE_NAME}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.Generic.PropertyChanged += BarGenericInfo_PropertyChanged;
            Model.DisplaySettings.PropertyChanged += DisplaySettings_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Detaches exactly the handlers added in OnViewOpened.
            Model.Generic.PropertyChanged -= BarGenericInfo_PropertyChanged;
            Model.DisplaySettings.PropertyChanged -= DisplaySettings_PropertyChanged;
        }

        protected override object LocateItem(FenviDor.Locating.TabItemLocationFrame locationFrame)
        {
            // Scale-tab locations have no branch here and fall through to the base lookup, as do
            // any other frames.
            if (locationFrame == BarPartlocationTable.BarGeneric)
            {
                return Items[0];
            }
            else if (locationFrame == BarPartlocationTable.BarExtensional)
            {
                return Items[1];
            }
            else if (locationFrame == BarPartlocationTable.DynamicGraph)
            {
                return Items[3];
            }
            else if (locationFrame == BarPartlocationTable.DisplaySetting)
            {
                return Items[4];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
