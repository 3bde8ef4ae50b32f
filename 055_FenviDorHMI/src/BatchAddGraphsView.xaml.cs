using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of BatchAddGraphsViewModel (written with it: the first commit has neither).
    /// </summary>
    public partial class BatchAddGraphsView : UserControl
    {
        public BatchAddGraphsView()
        {
            InitializeComponent();
        }
    }
}
