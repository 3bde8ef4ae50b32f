using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    ///     Interaction logic for SplashScreenConfigView.xaml
    /// </summary>
    public partial class SplashScreenConfigView
    {
        private ResizeAdorner _resizeAdorner;

        /// <summary>
        /// Bound to SplashScreenConfigViewModel by Caliburn.Micro's ViewModelBinder in
        /// SplashScreenService.
        /// </summary>
        public SplashScreenConfigView()
        {
            InitializeComponent();
            // The view model selects and deselects the display area (Selector.IsSelected); while it is selected the
            // area carries its move and resize thumbs.
            DependencyPropertyDescriptor.FromProperty(Selector.IsSelectedProperty, typeof(ContentControl))
                .AddValueChanged(cnDisplayArea, (s, e) => ShowResizeAdorner(Selector.GetIsSelected(cnDisplayArea)));
        }

        private void ShowResizeAdorner(bool show)
        {
            var layer = AdornerLayer.GetAdornerLayer(cnDisplayArea);
            if (layer == null)
                return;
            if (show && _resizeAdorner == null)
            {
                _resizeAdorner = new ResizeAdorner(cnDisplayArea);
                layer.Add(_resizeAdorner);
            }
            else if (!show && _resizeAdorner != null)
            {
                layer.Remove(_resizeAdorner);
                _resizeAdorner = null;
            }
        }
    }
}
