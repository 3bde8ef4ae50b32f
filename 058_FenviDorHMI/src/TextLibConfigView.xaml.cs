namespace FenviDor.HMI
{
    using System.Windows.Controls;

    /// <summary>
    /// The text library dialog (TextLibConfigViewModel): the items by number and name, searched,
    /// sorted, added, deleted, imported and exported.
    /// </summary>
    public partial class TextLibConfigView : UserControl
    {
        public TextLibConfigView()
        {
            InitializeComponent();
        }
    }
}
