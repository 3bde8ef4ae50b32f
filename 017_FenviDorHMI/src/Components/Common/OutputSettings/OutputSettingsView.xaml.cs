/*
 * Code-behind for the output settings view; its constructor only builds the XAML-defined control
 * tree.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    /// <summary>
    /// OutputSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class OutputSettingsView : UserControl
    {
        public OutputSettingsView()
        {
            InitializeComponent();
        }
    }
}
