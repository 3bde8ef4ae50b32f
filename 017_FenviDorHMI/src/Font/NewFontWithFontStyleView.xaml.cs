using System.Windows.Controls;

namespace FenviDor.Hmi.Font
{
    public partial class NewFontWithFontStyleView : UserControl
    {
        public NewFontWithFontStyleView()
        {
            InitializeComponent();
        }
    }
}
