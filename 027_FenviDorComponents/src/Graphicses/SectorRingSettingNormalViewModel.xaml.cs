/*
 * Pairs the general-property tab view for a sector ring with its view model. The view model wraps
 * SectorRingNormalInfo as Model, keeps the owning SectorRingSettingViewModel in MainVM and gives
 * the tab its own translated title. CreateView returns a new SectorRingSettingNormalView on each
 * call.
 */
using System.Windows;
using FenviDor.Components;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Graphicses.SectorRing;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// SectorRingSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class SectorRingSettingNormalView
    {
        public SectorRingSettingNormalView()
        {
            InitializeComponent();
        }
    }

    public class SectorRingSettingNormalViewModel : ScreenBase<SectorRingNormalInfo>
    {
        public SectorRingSettingViewModel MainVM { get; private set; }

        public SectorRingSettingNormalViewModel(SectorRingNormalInfo info, SectorRingSettingViewModel mainViewModel)
        {
            DisplayName = "${res:FenviDor.Components.Graphicses.SectorRingSettingNormalView.DISPLAY_NAME}".Translate();
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new SectorRingSettingNormalView();
        }

        /// <summary>
        /// Help context key for this tab, separate from the keys of the dialog's other tabs.
        /// </summary>
        public string HelpContextKey
        {
            get { return "SectorRing"; }
        }
    }
}
