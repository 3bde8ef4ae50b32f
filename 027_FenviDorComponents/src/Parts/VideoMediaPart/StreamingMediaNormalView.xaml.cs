/*
 * Code-behind for the streaming media general page's XAML view; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// StreamingMediaNormalView.xaml 的交互逻辑
    /// </summary>
    public partial class StreamingMediaNormalView : UserControl
    {
        public StreamingMediaNormalView()
        {
            InitializeComponent();
        }
    }
}
