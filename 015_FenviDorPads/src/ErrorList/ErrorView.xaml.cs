/*
 * Code-behind for the error view control; InitializeComponent builds its content from the XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Pads.ErrorList {
    /// <summary>
    /// ErrorView.xaml 的交互逻辑
    /// </summary>
    public partial class ErrorView :UserControl
    {
        public ErrorView() {
            InitializeComponent();
        }
    }
}
