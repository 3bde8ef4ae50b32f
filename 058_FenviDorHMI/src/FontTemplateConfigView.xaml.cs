using System.Windows.Controls;

namespace FenviDor.HMI
{
    public partial class FontTemplateConfigView : UserControl
    {
        public FontTemplateConfigView()
        {
            InitializeComponent();
        }
    }
}
