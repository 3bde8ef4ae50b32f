/*
 * Constructs the password-entry view by loading its XAML-defined controls, including the password
 * box.
 */
using FenviDor.View;


namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// VerifyPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class VerifyPasswordView
    {
        public VerifyPasswordView()
        {
            InitializeComponent();
        }
    }
}
