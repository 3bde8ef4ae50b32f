/*
 * Code-behind for the logic operator view; it only loads the XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Logic
{
    /// <summary>
    /// LogicOperatorView.xaml 的交互逻辑
    /// </summary>
    public partial class LogicOperatorView : UserControl
    {
        public LogicOperatorView()
        {
            InitializeComponent();
        }
    }
}
