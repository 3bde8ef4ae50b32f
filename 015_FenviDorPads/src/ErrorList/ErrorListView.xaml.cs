using System.Windows.Controls;

namespace FenviDor.Pads.ErrorList
{
    public partial class ErrorListView : UserControl
    {
        public ErrorListView()
        {
            InitializeComponent();
        }
    }
}
