/*
 * Code-behind for the word switch action usage view; it only loads the XAML in its constructor.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    ///     WordSwitchActionUsageView.xaml 的交互逻辑
    /// </summary>
    public partial class WordSwitchActionUsageView : UserControl
    {
        public WordSwitchActionUsageView()
        {
            InitializeComponent();
        }
    }
}
