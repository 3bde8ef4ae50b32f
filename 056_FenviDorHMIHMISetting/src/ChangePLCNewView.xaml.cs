using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Plain view of ChangePLCNewViewModel.
    /// </summary>
    public partial class ChangePLCNewView : UserControl
    {
        public ChangePLCNewView()
        {
            InitializeComponent();
        }
    }
}
