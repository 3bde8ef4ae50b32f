namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     LocalConnectionSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalConnectionSettingView : UserControl
    {
        /// <summary>
        ///     Initializes a new instance of the LocalConnectionSettingView class.
        /// </summary>
        public LocalConnectionSettingView()
        {
            // Loads the XAML-declared layout; controls named in markup are null until this call
            // runs.
            this.InitializeComponent();
        }
    }
}
