/*
 * Code-behind for the password-entry control whose PwdTxb box the view model reads.
 */
using System.Windows.Controls;

namespace FenviDor.Build.Views.CloudDownLoad {
    /// <summary>
    /// VerifyPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class VerifyPasswordView : UserControl
    {
        public VerifyPasswordView()
        {
            InitializeComponent();
        }
    }
}
