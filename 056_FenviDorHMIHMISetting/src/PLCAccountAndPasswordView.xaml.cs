/*
 * Code-behind for a WPF user control whose constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// PLCAccountAndPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class PLCAccountAndPasswordView : UserControl
    {
        public PLCAccountAndPasswordView()
        {
            InitializeComponent();
        }
    }
}
