using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Controls
{
    public class GraphicsViewer : ContentControl
    {
        static GraphicsViewer()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GraphicsViewer), new FrameworkPropertyMetadata(typeof(GraphicsViewer)));
            // Registered as IGraphic while the wrapper reads it as IGraphicContainer, so a value
            // that is not a container reads back as null and shows no content.
            GraphicsProperty = DependencyProperty.Register("Graphics", typeof(IGraphic), typeof(GraphicsViewer), new UIPropertyMetadata(new PropertyChangedCallback(PropertyChanged)));
        }

        public static readonly DependencyProperty GraphicsProperty;

        public IGraphicContainer Graphic
        {
            get { return GetValue(GraphicsProperty) as IGraphicContainer; }
            set { SetValue(GraphicsProperty, value); }
        }

        private static void PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var ctrl = d as GraphicsViewer;
            if (e.NewValue is IGraphicContainer)
            {
                var graphic = e.NewValue as IGraphicContainer;
                // Each new value is reparsed from its markup into fresh content; markup whose root
                // is not a UIElement leaves the content null.
                ctrl.Content = XamlReader.Parse(graphic.GetViewXaml().ToString()) as UIElement;
            }
            else
            {
                // Clearing the property, or setting a non-container, empties the viewer.
                ctrl.Content = null;
            }
        }
    }
}
