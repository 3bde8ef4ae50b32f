/*
 * View model for the bar's generic tab, which edits the bar shape, directions, ReadAddress and the
 * Minimun, Maximun and OriginVariable values. It also reaches into the parent BarViewModel's scale
 * settings and the shared display-settings tab. A shape or direction change sets the scale's
 * IsReverse flag, and a switch between vertical and horizontal bars swaps the parent's width and
 * height. Choosing a sector disables the height field. Model and read-address handlers are
 * attached only while the view is open, so the constructor runs the data-type and height refreshes
 * once beforehand.
 */
namespace FenviDor.Components.Parts.BarPart
{
    using System;
    using System.ComponentModel;
    using Csla.Core;
    using FenviDor.Components.Parts.BarPart.DataSource;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Models;
    using FenviDor.Models.HMI;
    using FenviDor.View;
    using ICSharpCode.Core;
    using Caliburn.Micro;
    using FenviDor.Components.Parts;
    using System.Linq.Expressions;
    
    public class BarGenericViewModel : ScreenBase<BarGenericInfo>
    {
        private readonly BarViewModel BarViewModel;
        private readonly DisplaySettingsWithConditionViewModel _displaySettingsViewModel;
        private readonly DisplaySettingsWithConditionModelInfo _Setting;
        /// <summary>
        /// Direction seen at construction or at the last width/height swap. It is compared with the
        /// new direction to detect a switch between vertical and horizontal.
        /// </summary>
        private BarClavateDirection _barClavateDirection;
        private readonly BarClavateDirectionNameValueCollection _ClavateDirectionCollection = BarClavateDirectionNameValueCollection.Fetch();
        private readonly BarSectorDirectionNameValueCollection _SectorDirectionCollection = BarSectorDirectionNameValueCollection.Fetch();
        public BarGenericViewModel(BarGenericInfo info,DisplaySettingsWithConditionModelInfo setting, BarViewModel barViewModel, DisplaySettingsWithConditionViewModel displaySettingsViewModel)
        {
            DisplayName =
               StringParser.Parse(
                   "${res:FenviDor.Components.Parts.BarPart.BarGeneric.DisplayName}");
            Model = info;
            BarViewModel = barViewModel;
            _displaySettingsViewModel = displaySettingsViewModel;
            _Setting = setting;
            _barClavateDirection = Model.ClavateDirection;
            RefreshAddressDataType();
            RefreshIsHeightEnabled();
        }
        public BarClavateDirectionNameValueCollection ClavateDirectionCollection
        {
            get { return _ClavateDirectionCollection; }
        }
        public BarSectorDirectionNameValueCollection SectorDirectionCollection
        {
            get { return _SectorDirectionCollection; }
        }
        public int SectorWidthMaximun
        {
            get
            {
                // Upper limit offered for the sector width: half the display width, truncated. For
                // example, a width of 101 gives 50.
                return (int)(_Setting.Position.Width / 2);
            }
        }
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Handlers live only while the view is open, so changes made with this tab closed are
            // not reacted to here.
            Model.PropertyChanged += Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged += ReadAddress_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == BarGenericInfo.ClavateDirectionProperty.Name)
            {
                // && binds tighter than ||, so this reads as (vertical to horizontal) or
                // (horizontal to vertical). A change such as Up to Down keeps the orientation and
                // swaps nothing.
                if (((_barClavateDirection == BarClavateDirection.Up) || (_barClavateDirection == BarClavateDirection.Down))
                && ((Model.ClavateDirection == BarClavateDirection.Left) || (Model.ClavateDirection == BarClavateDirection.Right))
                || ((_barClavateDirection == BarClavateDirection.Left) || (_barClavateDirection == BarClavateDirection.Right))
                && ((Model.ClavateDirection == BarClavateDirection.Up) || (Model.ClavateDirection == BarClavateDirection.Down)))
                {
                    var barInfo = Model.Parent as BarInfo;
                    if (barInfo != null)
                    {
                        // Swapping turns the bar without changing its footprint: Up at 40 wide by
                        // 200 high becomes Right at 200 wide by 40 high. The stored direction is
                        // only updated inside this branch, so if the parent is not a BarInfo the
                        // next change is still compared with the old direction.
                        var tempWidth = barInfo.DisplaySettings.Position.Width;
                        var tempHeight = barInfo.DisplaySettings.Position.Height;
                        barInfo.DisplaySettings.Position.Width = tempHeight;
                        barInfo.DisplaySettings.Position.Height = tempWidth;
                        _barClavateDirection = Model.ClavateDirection;
                        // The width just changed, so the sector width limit derived from it is
                        // re-announced.
                        NotifyOfPropertyChange(() => SectorWidthMaximun);
                    }
                }
            }
            if (e.PropertyName == BarGenericInfo.BarShapeProperty.Name || e.PropertyName == BarGenericInfo.ClavateDirectionProperty.Name || e.PropertyName == BarGenericInfo.SectorDirectionProperty.Name)
            {
                SetScalePropertyInfoIsReverse();
            }
            // An empty property name means all properties changed, so height enablement and the
            // help key are refreshed then as well as on a shape change.
            if (e.PropertyName == string.Empty || e.PropertyName == BarGenericInfo.BarShapeProperty.Name)
            {
                RefreshIsHeightEnabled();
                NotifyOfPropertyChange(() => HelpContextKey);
            }
        }

        /// <summary>
        /// Writes IsReverse on the parent's scale settings for the current shape. Left, Up and an
        /// anticlockwise sector run reversed; Right, Down and a clockwise sector do not. Any other
        /// shape or direction value throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetScalePropertyInfoIsReverse()
        {
            switch (Model.BarShape)
            {
                case BarShape.Clavate:
                    switch (Model.ClavateDirection)
                    {
                        case BarClavateDirection.Left:
                        case BarClavateDirection.Up:
                            BarViewModel.Model.BarScaleAndMarkInfo.ScalePropertyInfo.IsReverse = true;
                            break;
                        case BarClavateDirection.Right:
                        case BarClavateDirection.Down:
                            BarViewModel.Model.BarScaleAndMarkInfo.ScalePropertyInfo.IsReverse = false;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                case BarShape.Sector:
                    switch (Model.SectorDirection)
                    {
                        case BarSectorDirection.Clockwise:
                            BarViewModel.Model.BarScaleAndMarkInfo.ScalePropertyInfo.IsReverse = false;
                            break;
                        case BarSectorDirection.Anticlockwise:
                            BarViewModel.Model.BarScaleAndMarkInfo.ScalePropertyInfo.IsReverse = true;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            // Mirrors OnViewOpened so repeated open/close cycles do not stack handlers.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.ReadAddress.PropertyChanged -= ReadAddress_PropertyChanged;
        }

        private void ReadAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == AddressInfo.DataTypeProperty.Name)
            {
                RefreshAddressDataType();
            }
        }
        private void RefreshAddressDataType()
        {
            // Same pattern as the extensional tab: the switch is opened only for the assignment.
            // The three values take the read address's type and are left with DataTypeIsEnabled
            // false.
            Model.Minimun.Variable.DataTypeIsEnabled = true;
            Model.Maximun.Variable.DataTypeIsEnabled = true;
            Model.OriginVariable.Variable.DataTypeIsEnabled = true;
            Model.Minimun.Variable.DataType = Model.ReadAddress.DataType;
            Model.Maximun.Variable.DataType = Model.ReadAddress.DataType;
            Model.OriginVariable.Variable.DataType = Model.ReadAddress.DataType;
            Model.Minimun.Variable.DataTypeIsEnabled = false;
            Model.Maximun.Variable.DataTypeIsEnabled = false;
            Model.OriginVariable.Variable.DataTypeIsEnabled = false;
        }
        protected override void OnActivate()
        {
            base.OnActivate();
            // The display width can change on another tab while this one is inactive, so the limit
            // is re-announced on each activation.
            NotifyOfPropertyChange(() => SectorWidthMaximun);
        }
        protected override object CreateView()
        {
            return new BarGenericView();
        }

        public void SwitchToExtendTabPage()
        {
            // Activates the first BarExtensionalViewModel among the parent's tabs and stops; if
            // none is present, nothing happens.
            foreach (IScreen item in BarViewModel.Items)
            {
                var viewModel = item as BarExtensionalViewModel;
                if (viewModel != null)
                {
                    BarViewModel.ActivateItem(item);
                    return;
                }
            }
        }
        private void RefreshIsHeightEnabled()
        {
            // Height is editable only when the shape is not Sector; for a sector, the shared
            // display tab's height field is disabled.
            _displaySettingsViewModel.IsHeightEnabled = !(Model.BarShape == BarShape.Sector);
        }
        public string HelpContextKey
        {
            get
            {
                // The help topic follows the shape; any other shape value yields null.
                switch (Model.BarShape)
                {
                    case BarShape.Clavate:
                        return "BarChart";
                    case BarShape.Sector:
                        return "PieChart";
                    default:
                        return null;
                }
            }
        }
    }
}
