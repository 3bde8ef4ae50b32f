/*
 * Code-behind for the license view; its CanExecute handler reports false and marks the query
 * handled, so whichever command it is attached to stays disabled.
 */
using System.Windows.Controls;
using System.Windows.Input;


namespace FenviDor.Project
{
    public partial class LicenseAgreementView : UserControl
    {
        public LicenseAgreementView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// disable copy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = false;
            e.Handled = true;
        }
    }
}
