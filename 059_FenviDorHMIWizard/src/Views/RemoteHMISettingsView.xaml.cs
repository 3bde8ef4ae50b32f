/*
 * Code-behind for the remote HMI settings view; it only loads its XAML-defined content.
 */
namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    public partial class RemoteHMISettingsView : UserControl
    {
        #region Constructors and Destructors

        public RemoteHMISettingsView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
