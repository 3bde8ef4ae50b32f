/*
 * WPF user control whose constructor only loads its XAML layout; it holds no logic of its own.
 */
using System.Windows.Controls;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// OPCUAImportTagOnlineView.xaml 的交互逻辑
    /// </summary>
    public partial class OPCUAImportTagOnlineView : UserControl
    {
        public OPCUAImportTagOnlineView()
        {
            InitializeComponent();
        }
    }
}
