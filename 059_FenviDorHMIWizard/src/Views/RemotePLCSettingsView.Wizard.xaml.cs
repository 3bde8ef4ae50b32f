/*
 * Code-behind for the remote PLC settings view; the constructor only loads the XAML-defined
 * content.
 */
#region Using Directives

using System.Windows.Controls;

#endregion


namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// Interaction logic for RemotePLCSettingsView.xaml
    /// </summary>
    public partial class RemotePLCSettingsView : UserControl
    {
        #region Constructors

        public RemotePLCSettingsView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
