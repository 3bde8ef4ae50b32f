/*
 * Code-behind for a WPF user control: the constructor loads the XAML-defined layout, and a
 * mouse-down handler reveals the img_Version element.
 */
using System.Windows.Controls;
using Csla;
using System.Windows;
using FenviDor.Build.ViewModels.BuildMode;
using System.Windows.Input;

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

        private void version_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Nothing here hides it again, so once shown it stays visible for the life of the
            // control.
            img_Version.Visibility = Visibility.Visible;
        }
    }
}
