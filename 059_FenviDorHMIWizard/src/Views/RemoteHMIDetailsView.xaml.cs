namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     RemoteHMIDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class RemoteHMIDetailsView : UserControl
    {
        /// <summary>
        ///     Initializes a new instance of the RemoteHMIDetailsView class.
        /// </summary>
        public RemoteHMIDetailsView()
        {
            // Builds the XAML tree that the dialog view model binds to for editing one panel.
            this.InitializeComponent();
        }
    }
}
