using System.Windows.Controls;

namespace FenviDor.Hmi.Controls.OpenFileFoder
{
    public partial class OpenFileFoderView : UserControl
    {
        public OpenFileFoderView()
        {
            InitializeComponent();
        }
    }
}
