/*
 * Backs the general-properties tab of the line settings, holding a LineNormalInfo as Model and a
 * link to the parent LineSettingViewModel.
 */
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Components.Graphicses
{
    public class LineSettingNormalViewModel : ScreenBase<LineNormalInfo>
    {
        public LineSettingViewModel MainVM { get; private set; }

        public LineSettingNormalViewModel(LineNormalInfo info, LineSettingViewModel mainViewModel)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Line.GeneralProperty}");
            Model = info;
            MainVM = mainViewModel;
        }

        protected override object CreateView()
        {
            return new LineSettingNormalView();
        }

        protected override void OnDeactivate(bool close)
        {
            // Only a closing deactivation drops the Model reference, and it does so before the
            // base call runs; a deactivation that does not close keeps it.
            if (close)
            {
                Model = null;
            }
            base.OnDeactivate(close);
        }

        public string HelpContextKey
        {
            get { return "Line"; }
        }
    }
}
