/*
 * Code-behind for the splash screen property dialog, which only loads its XAML content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// SplashScreenPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class SplashScreenPropertyView : UserControl
    {
        public SplashScreenPropertyView()
        {
            InitializeComponent();
        }
    }
}
