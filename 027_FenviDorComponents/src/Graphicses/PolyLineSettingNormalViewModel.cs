/*
 * Backs the general tab of the polyline settings, holding a PolyLineNormalInfo as Model and a link
 * to its parent settings viewmodel.
 */
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Graphicses
{
    public class PolyLineSettingNormalViewModel : ScreenBase<PolyLineNormalInfo>
    {
        public PolyLineSettingViewModel MainVM { get; private set; }

        public PolyLineSettingNormalViewModel(PolyLineNormalInfo info, PolyLineSettingViewModel mainViewModel)
        {
            // Shares the display-name resource key used by the line settings tab.
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Line.GeneralProperty}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new PolyLineSettingNormalView();
        }

        public string HelpContextKey
        {
            get { return "Polyline"; }
        }
    }
}
