/*
 * Code-behind for the time-piece function tab's user control, which only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// TimePieceFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class TimePieceFunctionView : UserControl
    {
        public TimePieceFunctionView()
        {
            InitializeComponent();
        }
    }
}
