/*
 * Code-behind for the video output page; the constructor only loads the XAML layout that
 * VideoOutputViewModel creates.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI.DataSource;

namespace FenviDor.HMI
{
    /// <summary>
    /// VideoOutputView.xaml 的交互逻辑
    /// </summary>
    public partial class VideoOutputView : UserControl
    {
        public VideoOutputView()
        {
            InitializeComponent();
        }
    }
}
