using System.Windows.Controls;

namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    ///     The view of UpdateProgressViewModel.
    /// </summary>
    public partial class UpdateProgressView : UserControl
    {
        public UpdateProgressView()
        {
            InitializeComponent();
        }
    }
}
