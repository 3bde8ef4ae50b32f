/*
 * Code-behind for the network service details view that only loads its XAML-defined layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// NetServiceDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class NetServiceDetailsView : UserControl
    {
        public NetServiceDetailsView()
        {
            InitializeComponent();
        }
    }
}
