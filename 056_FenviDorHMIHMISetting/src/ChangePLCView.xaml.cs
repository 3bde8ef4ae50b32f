/*
 * Code-behind for the PLC change view; it only loads its XAML components.
 */
namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// ChangePLCView.xaml 的交互逻辑
    /// </summary>
    public partial class ChangePLCView
    {
        public ChangePLCView()
        {
            InitializeComponent();
        }
    }
}
