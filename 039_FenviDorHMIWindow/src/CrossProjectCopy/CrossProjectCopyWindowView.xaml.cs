using System.Windows.Controls;

namespace FenviDor.HMI.Window.CrossProjectCopy
{
    /// <summary>
    /// Plain view of CrossProjectCopyWindowViewModel.
    /// </summary>
    public partial class CrossProjectCopyWindowView : UserControl
    {
        public CrossProjectCopyWindowView()
        {
            InitializeComponent();
        }
    }
}
