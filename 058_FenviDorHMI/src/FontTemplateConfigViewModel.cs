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

        private int _selectedIndex;

        /// <summary>
        /// The font template row selected in the list; the service that opens these settings at a template sets it
        /// before the dialog opens.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        protected override object CreateView()
        {
            return new FontTemplateConfigView();
        }
    }
}
