/*
 * Code-behind for the initial password view, which only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Macro
{
    /// <summary>
    /// PasswordInitView.xaml 的交互逻辑
    /// </summary>
    public partial class PasswordInitView : UserControl
    {
        public PasswordInitView()
        {
            InitializeComponent();
        }
    }
}
