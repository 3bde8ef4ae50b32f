/*
 * Constructs the set-password view by loading its XAML-defined controls and holds no other logic.
 */
using FenviDor.View;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// SetPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class SetPasswordView
    {
        public SetPasswordView()
        {
            InitializeComponent();
        }
    }
}
