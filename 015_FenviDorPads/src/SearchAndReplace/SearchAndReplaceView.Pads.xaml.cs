/*
 * Code-behind for the pad's view; it only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Pads.SearchAndReplace
{
    /// <summary>
    /// SearchAndReplaceView.xaml 的交互逻辑
    /// </summary>
    public partial class SearchAndReplaceView : UserControl
    {
        public SearchAndReplaceView()
        {
            this.InitializeComponent();
        }
    }
}
