/*
 * Code-behind for the password configuration view. Its Loaded handler puts keyboard focus in
 * PwdTextBox.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// PasswordConfigurationView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordConfigurationView : UserControl
    {
        public PasswordConfigurationView()
        {
            InitializeComponent();
        }
        private void MacroInitPasswordView_OnLoaded(object sender, RoutedEventArgs e)
        {
            PwdTextBox.Focus();
        }
    }
}
