/*
 * Pairs the general-property tab view for an arc with its view model. The view model wraps the
 * arc's ArcNormalInfo as Model and keeps a back reference to the owning ArcSettingViewModel in
 * MainVM. CreateView returns a new ArcSettingNormalView on each call.
 */
using System.Windows;

using FenviDor.Components;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Graphicses.Arc;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// ArcSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class ArcSettingNormalView
    {
        public ArcSettingNormalView()
        {
            InitializeComponent();
        }
    }

    public class ArcSettingNormalViewModel : ScreenBase<ArcNormalInfo>
    {
        public ArcSettingViewModel MainVM { get; private set; }

        public ArcSettingNormalViewModel(ArcNormalInfo info, ArcSettingViewModel mainViewModel)
        {
            DisplayName = "${res:FenviDor.Components.Arc.GeneralProperty}".Translate();
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new ArcSettingNormalView();
        }


        /// <summary>
        /// Help context key for this tab.
        /// </summary>
        public string HelpContextKey
        {
            get { return "Arc"; }
        }

    }
}
