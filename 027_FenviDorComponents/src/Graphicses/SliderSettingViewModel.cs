/*
 * Builds the slider settings dialog from three tabs, in order: general settings, control settings
 * with every option enabled, and conditional display settings. Each tab is bound to the matching
 * part of the slider model.
 */
using FenviDor.Components.Parts;
using ICSharpCode.Core;

namespace FenviDor.Components.Graphicses
{
    public class SliderSettingViewModel : ComponentConductorBase<SliderInfo>
    {
        public SliderSettingViewModel(SliderInfo item)
            : base(item)
        {
            // The general tab also gets this conductor as its parent.
            this.Items.Add(new SliderSettingNormalViewModel(this.Model.NormalInfo, this));
            this.Items.Add(new ControlSettingsPropertyViewModel(this.Model.ControlSettingInfo, ControlSettings.All, null));
            this.Items.Add(new DisplaySettingsWithConditionViewModel(this.Model.DisplaySettingModelInfo, false));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FenviDor.Components.Graphicses.SliderSettingView.WindowTitle}");
        }
    }
}
