/*
 * Code-behind for the build mode selection control; its only added behaviour is to show the
 * version image when a run is clicked.
 */
using System.Windows.Controls;
using System.Windows;

namespace FenviDor.Build.Views.BuildMode
{
    /// <summary>
    /// BuildModeSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class BuildModeSelectView : UserControl
    {
        public BuildModeSelectView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only makes the image visible; nothing in this class hides it again.
        /// </summary>
        private void Run_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            img_Version.Visibility = Visibility.Visible;
        }
    }
}
