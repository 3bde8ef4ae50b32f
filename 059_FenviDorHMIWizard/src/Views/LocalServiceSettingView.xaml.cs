namespace FenviDor.HMIWizard.Views
{
    using System.Windows.Controls;

    /// <summary>
    ///     LocalServiceSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class LocalServiceSettingView : UserControl
    {
        /// <summary>
        ///     Initializes a new instance of the LocalServiceSettingView class.
        /// </summary>
        public LocalServiceSettingView()
        {
            // Builds the XAML tree; nothing in this view is usable before this call.
            this.InitializeComponent();
        }
    }
}
