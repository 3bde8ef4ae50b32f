using System.Windows.Controls;

namespace FenviDor.HMI.Window.CrossProjectCopy
{
    /// <summary>
    /// Plain view of CrossProjectCopyWindowViewModel (the first commit names it and has none).
    /// </summary>
    public partial class CrossProjectCopyWindowView : UserControl
    {
        public CrossProjectCopyWindowView()
        {
            InitializeComponent();
        }
    }
}
