/*
 * View model for a sector's general-properties page: it wraps a SectorNormalInfo, creates the
 * view, takes its title from a resource and always gives the help key "Sector".
 */
using Csla;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesign;
using FenviDor.View;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Graphicses
{
    /// <summary>
    /// SectorSettingNormalView.xaml 的交互逻辑
    /// </summary>
    public class SectorSettingNormalViewModel : ScreenBase<SectorNormalInfo>
    {
        public SectorSettingViewModel MainVM { get; private set; }

        public SectorSettingNormalViewModel(SectorNormalInfo info, SectorSettingViewModel mainViewModel)
        {
            // The title text is looked up from a resource key when the object is created.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Sector.GeneralProperty}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new SectorSettingNormalView();
        }

        /// <summary>
        /// 设置类型的HelpContextKey
        /// </summary>
        public string HelpContextKey
        {
            get
            {
                return "Sector";
            }
        }
    }
}
