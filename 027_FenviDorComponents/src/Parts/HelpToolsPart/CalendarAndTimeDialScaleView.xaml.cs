/*
 * Code-behind for a user control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// CalendarAndTimeDialScaleView.xaml 的交互逻辑
    /// </summary>
    public partial class CalendarAndTimeDialScaleView : UserControl
    {
        public CalendarAndTimeDialScaleView()
        {
            InitializeComponent();
        }
    }
}
