using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// Plain view of CreateGraphViewModel (the first commit names it and has none).
    /// </summary>
    public partial class CreateGraphView : UserControl
    {
        public CreateGraphView()
        {
            InitializeComponent();
        }
    }
}
