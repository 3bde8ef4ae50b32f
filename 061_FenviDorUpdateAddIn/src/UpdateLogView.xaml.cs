using System.Windows.Controls;

namespace FenviDor.Update.AddIn
{
    /// <summary>
    ///     The view of UpdateLogViewModel.
    /// </summary>
    public partial class UpdateLogView : UserControl
    {
        public UpdateLogView()
        {
            InitializeComponent();
        }
    }
}
