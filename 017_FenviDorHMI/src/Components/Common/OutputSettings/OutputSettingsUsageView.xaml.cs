/*
 * Code-behind for the output settings usage view; it only loads the XAML-defined component.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    /// <summary>
    /// 输出设置界面UserControl
    /// </summary>
    public partial class OutputSettingsUsageView
    {
        public OutputSettingsUsageView()
        {
            InitializeComponent();
        }
    }
}
