/*
 * Connects a UI element's Width, Height, Canvas.Left and Canvas.Top to the Width, Height, X and Y
 * properties of a position object with two-way bindings. Moving or resizing the element in the
 * designer then writes back to the position, and changes to the position move or resize the
 * element.
 */
namespace PositionBindings
{
    #region

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;

    using FenviDor.GraphicsDesign;

    #endregion

    internal static class PositionBinder
    {
        #region Public Methods and Operators

        /// <summary>
        /// The ui argument must be a FrameworkElement, or the cast throws. Setting position as each
        /// binding's Source means the element's DataContext is ignored. The paths are only the
        /// property names read from GraphicsPositionBase, so any position object with properties of
        /// those names will bind. Left and Top take effect only when the element sits in a Canvas.
        /// </summary>
        public static void BindPosition(object ui, object position)
        {
            ((FrameworkElement)ui).SetBinding(FrameworkElement.WidthProperty, new Binding(GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name) { Mode = BindingMode.TwoWay, Source = position });
            ((FrameworkElement)ui).SetBinding(FrameworkElement.HeightProperty, new Binding(GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name) { Mode = BindingMode.TwoWay, Source = position });
            ((FrameworkElement)ui).SetBinding(Canvas.LeftProperty, new Binding(GraphicsPositionBase<GraphicsPosition>.XProperty.Name) { Mode = BindingMode.TwoWay, Source = position });
            ((FrameworkElement)ui).SetBinding(Canvas.TopProperty, new Binding(GraphicsPositionBase<GraphicsPosition>.YProperty.Name) { Mode = BindingMode.TwoWay, Source = position });
        }

        #endregion
    }
}
