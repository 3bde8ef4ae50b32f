/*
 * Code-behind for the dynamic line projection view; the constructor only builds the XAML-defined
 * controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel {
    /// <summary>
    /// DynamicLineProjectionView.xaml 的交互逻辑
    /// </summary>
    public partial class DynamicLineProjectionView : UserControl {
        public DynamicLineProjectionView() {
            InitializeComponent();
        }
    }
}
