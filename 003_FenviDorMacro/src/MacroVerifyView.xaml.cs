/*
 * Code-behind for the password prompt view; once the control has loaded, it moves keyboard focus
 * into the password box.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Macro{
    public partial class MacroVerifyView : UserControl{
        #region
        public MacroVerifyView(){
            InitializeComponent();
        }
        #endregion

        #region event

        private void MacroVerifyView_OnLoaded(object sender, RoutedEventArgs e){
            PwdTextBox.Focus();
        }

        #endregion
    }
}
