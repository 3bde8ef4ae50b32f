/*
 * Code-behind for the word logic condition setting view; it only loads its XAML content.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    public partial class WordLogicConditionSettingView : UserControl
    {
        public WordLogicConditionSettingView()
        {
            this.InitializeComponent();
        }
    }
}
