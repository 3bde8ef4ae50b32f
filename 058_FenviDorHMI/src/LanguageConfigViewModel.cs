using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The settings page of the project's LanguageConfigInfo: the view edits the model's list in place, and the
    /// settings dialog saves the whole configuration.
    /// </summary>
    public class LanguageConfigViewModel : ScreenBase<LanguageConfigInfo>
    {
        public LanguageConfigViewModel(HMIConfigInfo model)
            : base(model.LanguageConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.LanguageConfig_Name}");
        }

        protected override object CreateView()
        {
            return new LanguageConfigView();
        }
    }
}
