/*
 * Code-behind for the animation details view; the constructor only builds the XAML-defined
 * controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Animation {
    /// <summary>
    /// AnimationUsageView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationUsageView : UserControl {
        public AnimationUsageView() {
            InitializeComponent();
        }
    }
}
