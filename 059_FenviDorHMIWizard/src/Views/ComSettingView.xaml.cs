/*
 * WPF user control code-behind whose constructor only loads the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// ComSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class ComSettingView : UserControl
    {
        public ComSettingView()
        {
            InitializeComponent();
        }
    }
}
