/*
 * Code-behind for the graph status settings view: it loads the XAML, and a left click on the
 * control moves keyboard focus onto the control itself.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.HMI
{
    /// <summary>
    /// SetGraphStatusSettingsView.xaml 的交互逻辑
    /// </summary>
    public partial class SetGraphStatusSettingsView : UserControl
    {
        public SetGraphStatusSettingsView()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Focus();
        }
    }
}
