namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     The view of ComAdvanceSettingViewModel: a port's advanced link settings.
    /// </summary>
    public partial class ComAdvanceSettingView : UserControl
    {
        public ComAdvanceSettingView()
        {
            this.InitializeComponent();
        }
    }
}
