/*
 * Code-behind for the time-piece general tab's user control, which only loads its XAML.
 */
using System.Windows.Controls;

namespace FenviDor.Components.Parts.HelpToolsPart
{
    /// <summary>
    /// TimePieceNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class TimePieceNormalView : UserControl
    {
        public TimePieceNormalView()
        {
            InitializeComponent();
        }
    }
}
