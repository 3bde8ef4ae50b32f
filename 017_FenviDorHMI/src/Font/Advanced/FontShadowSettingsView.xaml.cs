using System.Windows.Controls;

namespace FenviDor.Hmi.Font.Advanced
{
    public partial class FontShadowSettingsView : UserControl
    {
        public FontShadowSettingsView()
        {
            InitializeComponent();
        }
    }
}
