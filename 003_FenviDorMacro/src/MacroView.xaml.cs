/*
 * Code-behind for the macro view. Any IntegerUpDown wired to its ValueChanged handler that is
 * cleared to empty text gets "1" written back, so the field is not left blank.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Windows.Controls;

namespace FenviDor.Macro {

    public partial class MacroView : UserControl {
        #region

        public MacroView() {
            InitializeComponent();
        }

        #endregion

        #region event

        private void IntegerUpDown_ValueChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
            var txt = sender as IntegerUpDown;
            if (txt.Text == "") {
                txt.Text = "1";
            }
        }

        #endregion

    }
}
