/*
 * Code-behind for the animation view; the constructor only builds the XAML-defined controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Animation {
    /// <summary>
    /// AnimationView.xaml 的交互逻辑
    /// </summary>
    public partial class AnimationView : UserControl {
        public AnimationView() {
            InitializeComponent();
        }
    }
}
