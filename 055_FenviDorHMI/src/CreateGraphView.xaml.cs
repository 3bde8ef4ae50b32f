using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of CreateGraphViewModel.
    /// </summary>
    public partial class CreateGraphView : UserControl
    {
        public CreateGraphView()
        {
            InitializeComponent();
        }
    }
}
