namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     The view RemotePLCDetailsViewModel creates for editing one Ethernet PLC.
    /// </summary>
    public partial class RemotePLCDetailsView : UserControl
    {
        public RemotePLCDetailsView()
        {
            this.InitializeComponent();
        }
    }
}
