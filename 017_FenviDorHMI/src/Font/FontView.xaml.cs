/*
 * Code-behind for the font editing view; it only loads the content defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Font
{
    /// <summary>
    /// FontView.xaml 的交互逻辑
    /// </summary>
    public partial class FontView : UserControl
    {
        public FontView()
        {
            InitializeComponent();
        }
    }
}
