namespace FenviDor.HMI
{
    using System.Windows.Controls;

    /// <summary>
    /// The languages shown by the text library and string tables: checked ones are shown, in the
    /// list's order (SelectedLanguageViewModel).
    /// </summary>
    public partial class SelectedLanguageView : UserControl
    {
        public SelectedLanguageView()
        {
            InitializeComponent();
        }
    }
}
