/*
 * Code-behind for the safety settings view; it only loads the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    /// <summary>
    /// SafetySettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class SafetySettingsView : UserControl
    {
        public SafetySettingsView()
        {
            InitializeComponent();
        }
    }
}
