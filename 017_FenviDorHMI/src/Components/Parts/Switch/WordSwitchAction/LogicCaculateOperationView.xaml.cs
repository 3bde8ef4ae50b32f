/*
 * Code-behind for the logic-calculation view; it only builds the control defined in its XAML.
 */
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary >
    /// LogicCaculateOperationView.xaml 的交互逻辑
    /// </ summary >
    public partial class LogicCaculateOperationView : UserControl
    {
        public LogicCaculateOperationView()
        {
            InitializeComponent();
        }

    }
}
