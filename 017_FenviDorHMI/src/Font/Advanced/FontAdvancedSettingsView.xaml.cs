/*
 * Code-behind for a WPF user control; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Font.Advanced
{
    public partial class FontAdvancedSettingsView : UserControl
    {
        public FontAdvancedSettingsView()
        {
            InitializeComponent();
        }
    }
}
