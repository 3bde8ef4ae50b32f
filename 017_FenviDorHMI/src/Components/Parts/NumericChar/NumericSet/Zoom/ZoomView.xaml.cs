/*
 * Code-behind for the zoom view; it only loads the XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Parts.NumericChar.NumericSet.Zoom
{
    /// <summary>
    ///     ZoomView.xaml 的交互逻辑
    /// </summary>
    public partial class ZoomView : UserControl
    {
        public ZoomView()
        {
            InitializeComponent();
        }
    }
}
