using System.Windows.Controls;

namespace FenviDor.Hmi.Font
{
    public partial class NewFontWithPostionView : UserControl
    {
        public NewFontWithPostionView()
        {
            InitializeComponent();
        }
    }
}
