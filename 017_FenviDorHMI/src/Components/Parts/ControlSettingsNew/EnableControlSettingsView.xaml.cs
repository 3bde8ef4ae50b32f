/*
 * Code-behind for the enable-control settings view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// EnableControlSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class EnableControlSettingsView : UserControl
    {
        public EnableControlSettingsView()
        {
            InitializeComponent();
        }
    }
}
