using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The settings page of the project's FontTemplateConfigInfo: the view edits the model's list in place, and the
    /// settings dialog saves the whole configuration.
    /// </summary>
    public class FontTemplateConfigViewModel : ScreenBase<FontTemplateConfigInfo>
    {
        public FontTemplateConfigViewModel(HMIConfigInfo model)
            : base(model.FontTemplateConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.FontTemplateConfig_Name}");
        }

        protected override object CreateView()
        {
            return new FontTemplateConfigView();
        }
    }
}
