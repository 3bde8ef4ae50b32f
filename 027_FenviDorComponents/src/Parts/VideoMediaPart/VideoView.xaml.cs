/*
 * Code-behind for the video settings page's XAML view; it only loads the markup.
 */
using FenviDor.Hmi.Models;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// VideoView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoView : UserControl
    {
        public VideoView()
        {
            InitializeComponent();
        }
    }
}
