/*
 * Code-behind for the play control page's XAML view; it only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// PlayControlView.xaml 的交互逻辑
    /// </summary>
    public partial class PlayControlView : UserControl
    {
        public PlayControlView()
        {
            InitializeComponent();
        }
    }
}
