/*
 * Code-behind for the bit logic condition settings view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public partial class BitLogicConditionSettingView : UserControl
    {
        public BitLogicConditionSettingView()
        {
            this.InitializeComponent();
        }
    }
}
