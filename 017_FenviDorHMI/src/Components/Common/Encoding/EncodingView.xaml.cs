/*
 * Code-behind for the encoding view; it only loads the XAML-defined layout.
 */
using System.Windows.Controls;

namespace FenviDor.Hmi.Components.Common.Encoding
{
    /// <summary>
    /// EncodingView.xaml 的交互逻辑
    /// </summary>
    public partial class EncodingView : UserControl
    {
        public EncodingView()
        {
            InitializeComponent();
        }
    }
}
