namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     The wizard's remote connection step: Ethernet panels, Ethernet PLCs and internet PLCs, one tab each
    ///     (RemoteConnectionSettingViewModel reads the selected tab).
    /// </summary>
    public partial class RemoteConnectionSettingView : UserControl
    {
        public RemoteConnectionSettingView()
        {
            this.InitializeComponent();
        }
    }
}
