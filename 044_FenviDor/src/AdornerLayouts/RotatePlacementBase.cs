/*
 * Decides whether a rotation adorner needs re-laying out by caching the adorned element's canvas
 * position, actual size, rotate position, angle and design-time lock state. Arrange is sealed and
 * calls the subclass's DoArrange only when NeedArrange reports that one of these values has moved.
 * NeedArrange updates the cache as it compares, so each arrange pass also refreshes the stored
 * state.
 */
using System;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using ICSharpCode.WpfDesign.Designer.Xaml;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
namespace AdornerLayouts
{
    internal abstract class RotatePlacementBase : AdornerPlacement
    {
        /// <summary>
        /// Last values seen on the adorned element; they start at zero or false and are overwritten
        /// whenever a new reading differs.
        /// </summary>
        double top = 0;
        double left = 0;
        double width = 0;
        double height = 0;
        RotatePositionType rotatePos;
        double angle = 0;
        bool isLocked = false;

        public sealed override void Arrange(AdornerPanel panel, UIElement child, Size finalSize)
        {
            FrameworkElement xSelectedElement = panel.AdornedElement as FrameworkElement;
            if (xSelectedElement == null)
                return;

            if (NeedArrange(xSelectedElement, finalSize))
                DoArrange(panel, child, finalSize);
        }

        protected  abstract void DoArrange(AdornerPanel panel, UIElement child, Size finalSize);

        bool NeedArrange(FrameworkElement xSelectedElement,Size finalSize)
        {
            // Tolerance of half a unit, so a width going from 100 to 100.4 keeps the cached 100
            // and is not a change, while 100.6 is.
            double flag = 0.5;
            // Returns before touching the cache when both final sizes are under the tolerance, so
            // a real change is still caught on a later pass with a proper size.
            if (Math.Abs(finalSize.Width) < flag && Math.Abs(finalSize.Height) < flag)
                return false;
            // All checks run even after a change is found, so every cached value is refreshed in
            // one call.
            bool changed = false;
            if (Math.Abs(this.top - Canvas.GetTop(xSelectedElement)) > flag)
            {
                top = Canvas.GetTop(xSelectedElement);
                changed = true;
            }
            if (Math.Abs(left - Canvas.GetLeft(xSelectedElement)) > flag)
            {
                left = Canvas.GetLeft(xSelectedElement);
                changed = true;
            }
            if (Math.Abs(width - xSelectedElement.ActualWidth) > flag)
            {
                width = xSelectedElement.ActualWidth;
                changed = true;
            }
            if (Math.Abs(height - xSelectedElement.ActualHeight) > flag)
            {
                height = xSelectedElement.ActualHeight;
                changed = true;
            }
            // Rotate position and lock state are compared exactly rather than with the tolerance.
            if (rotatePos != ShapeRotate.GetRotatePosition(xSelectedElement))
            {
                rotatePos = ShapeRotate.GetRotatePosition(xSelectedElement);
                changed = true;
            }
            if (Math.Abs(angle - ShapeRotate.GetAngle(xSelectedElement)) > flag)
            {
                angle = ShapeRotate.GetAngle(xSelectedElement);
                changed = true;
            }
            if (isLocked != DesignTimeProperties.GetIsLocked(xSelectedElement))
            {
                isLocked = DesignTimeProperties.GetIsLocked(xSelectedElement);
                changed = true;
            }
            return changed;
        }
    }
}
