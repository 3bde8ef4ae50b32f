/*
 * Shows a graphic by turning the view XAML of an IGraphicContainer into a live element tree.
 * Setting the Graphic dependency property fires the change callback. The callback parses that XAML
 * text and makes the result this control's content.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using Microsoft.Win32;
using System.Windows.Markup;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class GraphicsViewer : ContentControl
    {
        public IGraphicContainer Graphic
        {
            get { return (IGraphicContainer) GetValue(GraphicsProperty); }
            set { SetValue(GraphicsProperty, value); }
        }

        public static readonly DependencyProperty GraphicsProperty =
            DependencyProperty.Register("Graphics", typeof(IGraphicContainer), typeof(GraphicsViewer), new UIPropertyMetadata(PropertyChanged));

        /// <summary>
        /// Runs on each change of the property. Null clears the content. Any other value makes the
        /// container's view XAML be parsed again in full, so every assignment builds a new element
        /// tree. A parsed root that is not a UIElement leaves Content null.
        /// </summary>
        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GraphicsViewer viewar = d as GraphicsViewer;
            if (e.NewValue == null)
            {
                viewar.Content = null;
                return;
            }
            IGraphicContainer graphicsContainer = e.NewValue as IGraphicContainer;
            viewar.Content = XamlReader.Parse(graphicsContainer.GetViewXaml().ToString()) as UIElement;
        }

        public GraphicsViewer()
        {
        }

        static GraphicsViewer()
        {
            // Makes WPF look up this control's default style by its own type rather than
            // ContentControl's.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsViewer), new FrameworkPropertyMetadata(typeof(GraphicsViewer)));
        }
    }
}
