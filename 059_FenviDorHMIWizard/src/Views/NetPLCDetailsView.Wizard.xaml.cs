/*
 * Code-behind that gives the NetPLCDetailsView user control its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// NetPLCDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class NetPLCDetailsView : UserControl
    {
        public NetPLCDetailsView()
        {
            InitializeComponent();
        }
    }
}
