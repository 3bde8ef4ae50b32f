/*
 * WPF code-behind that only calls InitializeComponent to load the control's XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet {
    public partial class NumericOperatorSettingView : UserControl{

        public NumericOperatorSettingView() {
            InitializeComponent();
        }
    }
}
