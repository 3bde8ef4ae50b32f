using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// Interaction logic for ResizeChrome.xaml
    /// </summary>
    public partial class ResizeChrome : UserControl
    {
        /// <summary>
        /// Carries no logic of its own; ResizeAdorner hosts it with the adorned item as
        /// DataContext.
        /// </summary>
        public ResizeChrome()
        {
            InitializeComponent();
        }
    }
}
