using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of BatchAddGraphsViewModel.
    /// </summary>
    public partial class BatchAddGraphsView : UserControl
    {
        public BatchAddGraphsView()
        {
            InitializeComponent();
        }
    }
}
