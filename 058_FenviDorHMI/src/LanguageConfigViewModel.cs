using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.HMI
{
    /// <summary>
    /// The settings page of the project's LanguageConfigInfo: the view edits the model's list in place (a language is
    /// added through the language service), and the settings dialog saves the whole configuration.
    /// </summary>
    public class LanguageConfigViewModel : ScreenBase<LanguageConfigInfo>
    {
        public LanguageConfigViewModel(HMIConfigInfo model)
            : base(model.LanguageConfigInfo)
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.LanguageConfig_Name}");
        }

        /// <summary>
        /// Adds a language (English until its culture is chosen in the grid) through the project's language service,
        /// which gives it the next number and saves it.
        /// </summary>
        public void Add()
        {
            FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject.Services.LanguageConfigurationService.AddItem();
        }

        protected override object CreateView()
        {
            return new LanguageConfigView();
        }
    }
}
