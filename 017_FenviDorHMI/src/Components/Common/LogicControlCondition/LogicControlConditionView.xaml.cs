/*
 * Code-behind for the logic control condition view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public partial class LogicControlConditionView : UserControl
    {
        public LogicControlConditionView()
        {
            this.InitializeComponent();
        }
    }
}
