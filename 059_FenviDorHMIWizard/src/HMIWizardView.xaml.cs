/*
 * Code-behind for the wizard's WPF view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// HMIWizardView.xaml 的交互逻辑
    /// </summary>
    public partial class HMIWizardView : UserControl
    {
        public HMIWizardView()
        {
            InitializeComponent();
        }
    }
}
