/*
 * Code-behind for the trigger condition view; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.SwitchPart
{
	/// <summary>
	/// SwitchTriggerConditionView.xaml 的交互逻辑
	/// </summary>
	public partial class SwitchTriggerConditionView : UserControl
	{
        public SwitchTriggerConditionView()
        {
            InitializeComponent();
        }
    }
}
