/*
 * Conducts the meter component's editor pages, which are four child view models over parts of one
 * MeterInfo. They are added in a fixed order that LocateItem depends on: normal, scale and mark,
 * dynamic graph, display settings. Sizing limits come from the display position and the HMI window
 * width. They are set in the constructor and recomputed on each display settings change while the
 * view is open.
 */
using Csla.Core;
using Torvoto;
using Torvoto.Core;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.MeterPart;
using FenviDor.Locating;
using FenviDor.Models;
using ICSharpCode.Core;
using System.ComponentModel;
using System.Windows;

namespace FenviDor.Components.Parts.MeterPart
{
    [ImmutableKey("MeterView")]
    public class MeterViewModel : ComponentConductorBase<MeterInfo>
    {
        private readonly MeterNormalViewModel _normalVM;
        private readonly DisplaySettingsWithConditionViewModel _displayVM;

        public MeterViewModel(MeterInfo item)
            : base(item)
        {
            _normalVM = new MeterNormalViewModel(Model.MeterNormalInfo);
            // Takes the smaller of half the width and the height. For example, width 200 and
            // height 80 gives 100 > 80, so 80; width 120 and height 80 gives 60.
            _normalVM.PartialWidthMaximum =  Model.DisplaySettings.Position.Width / 2.0 > Model.DisplaySettings.Position.Height ? Model.DisplaySettings.Position.Height :  Model.DisplaySettings.Position.Width / 2.0;
            Items.Add(_normalVM);
            Model.MeterScaleAndMarkInfo.ScalePropertyInfo.AxisLength = Model.DisplaySettings.Position.Width / 2.0;
            // The app service returns an int, so the halving truncates; for example, 1025 gives
            // 512.
            Model.MeterScaleAndMarkInfo.ScalePropertyInfo.ScaleMaxLength = AppService.Invoke<int>("HMI.GetHMIWindowWidth") / 2;
            Items.Add(new MeterScaleAndMarkViewModel(Model.MeterScaleAndMarkInfo));
            Items.Add(new DynamicGraphViewModel(Model.DynamicGraphInfo, false));
            _displayVM = new DisplaySettingsWithConditionViewModel(Model.DisplaySettings, false);
            _displayVM.IsHeightEnabled = false;
            Items.Add(_displayVM);
        }

        /// <summary>
        /// Runs on any property change, whatever its name, and repeats the constructor's sizing. It
        /// also sets MaxValueRadio to half the width cast to int, so 201 gives 100.
        /// </summary>
        void DisplaySettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _normalVM.PartialWidthMaximum = Model.DisplaySettings.Position.Width / 2.0 > Model.DisplaySettings.Position.Height ? Model.DisplaySettings.Position.Height : Model.DisplaySettings.Position.Width / 2.0; ;          
            Model.MeterScaleAndMarkInfo.ScalePropertyInfo.AxisLength = Model.DisplaySettings.Position.Width / 2.0;
            Model.MeterScaleAndMarkInfo.ScalePropertyInfo.ScaleMaxLength = AppService.Invoke<int>("HMI.GetHMIWindowWidth") / 2;
            _normalVM.MaxValueRadio = (int)(Model.DisplaySettings.Position.Width / 2.0 );
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Parts.MeterPart.Name}");
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Attached only while the view is open. OnViewClosed detaches it, so opens and closes
            // must pair or the handler runs more than once.
            Model.DisplaySettings.PropertyChanged += DisplaySettings_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.DisplaySettings.PropertyChanged -= DisplaySettings_PropertyChanged;
        }

        /// <summary>
        /// The indices match the order of Items.Add in the constructor, so reordering those calls
        /// changes what each frame finds. Scale and mark at index 1 falls through to the base
        /// lookup.
        /// </summary>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == MeterLocationTable.MeterNormal)
            {
                return Items[0];
            }
            else if (locationFrame == MeterLocationTable.DynamicGraph)
            {
                return Items[2];
            }
            else if (locationFrame == MeterLocationTable.DisplaySetting)
            {
                return Items[3];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
