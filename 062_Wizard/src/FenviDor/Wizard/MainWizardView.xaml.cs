/*
 * Code-behind for the wizard dialog view; the constructor only loads the XAML-defined content.
 */
using System.Windows.Controls;

namespace FenviDor.Wizard
{
    /// <summary>
    ///     MainWizardView.xaml 的交互逻辑
    /// </summary>
    public partial class MainWizardView
    {
        public MainWizardView()
        {
            InitializeComponent();
        }
    }
}
