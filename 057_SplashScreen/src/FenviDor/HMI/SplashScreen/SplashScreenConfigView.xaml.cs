using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    ///     Interaction logic for SplashScreenConfigView.xaml
    /// </summary>
    public partial class SplashScreenConfigView
    {
        /// <summary>
        /// Bound to SplashScreenConfigViewModel by Caliburn.Micro's ViewModelBinder in
        /// SplashScreenService.
        /// </summary>
        public SplashScreenConfigView()
        {
            InitializeComponent();
        }
    }
}
