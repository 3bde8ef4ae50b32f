/*
 * View model for the display-settings tab that the arc, ellipse and sector-ring dialogs all add.
 * It wraps a DisplaySettingInfo as Model, sets a translated tab title and creates
 * DisplaySettingView.
 */
using FenviDor;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.View;

namespace FenviDor.Components.Graphicses
{
    public class DisplaySettingViewModel : ScreenBase<DisplaySettingInfo>
    {
        public DisplaySettingViewModel(DisplaySettingInfo info)
        {
            DisplayName = "${res:FenviDor.Components.Graphicses.TableSettingView.DisplaySettings}".Translate();
            Model = info;
        }

        protected override object CreateView()
        {
            return new DisplaySettingView();
        }

        public string HelpContextKey
        {
            get { return "DisplaySettings"; }
        }
    }
}
