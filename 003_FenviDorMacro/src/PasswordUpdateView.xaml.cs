/*
 * Code-behind for the password change view. Its Loaded handler focuses TxtOldPassword so typing
 * starts in the old password field.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// PasswordUpdateView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordUpdateView : UserControl
    {
        public PasswordUpdateView()
        {
            InitializeComponent();
        }

        private void MacroInitPasswordView_OnLoaded(object sender, RoutedEventArgs e)
        {
            TxtOldPassword.Focus();
        }
    }
}
