/*
 * Base placement that re-arranges an adorner only when the adorned element's layout has visibly
 * changed. Arrange is sealed. It compares the element's canvas position, actual size, rotate
 * position, angle and design-time lock state with values cached from earlier calls. It calls the
 * subclass's DoArrange only when one of them differs. The cache belongs to each placement
 * instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign.Adorners;

namespace FenviDor.GraphicsDesigner.Extensions
{
    abstract class NotLongerLinearDockLayout : AdornerPlacement
    {
        /// <summary>
        /// Values recorded at the last detected change; the doubles use a 0.5 tolerance, and the
        /// enum and flag must match exactly.
        /// </summary>
        private double lastLeft;
        private double lastTop;
        private double lastWidth;
        private double lastHeight;
        private RotatePositionType lastRotatePosition;
        private double lastAngle;
        private bool lastIsLocked;

        public sealed override void Arrange(AdornerPanel panel, UIElement child, Size finalSize)
        {
            FrameworkElement element = panel.AdornedElement as FrameworkElement;
            // An adorned element that is not a FrameworkElement is never arranged by this
            // placement.
            if (element == null)
            {
                return;
            }
            if (HasLayoutChanged(element, finalSize))
            {
                DoArrange(panel, child, finalSize);
            }
        }

        private bool HasLayoutChanged(FrameworkElement element, Size finalSize)
        {
            // A near-zero arrange size on both axes counts as no change and leaves every cached
            // value untouched.
            if (Math.Abs(finalSize.Height) < 0.5 && Math.Abs(finalSize.Width) < 0.5)
            {
                return false;
            }

            // Every check runs even after one finds a change, so all cached values are refreshed
            // in one call.
            bool changed = false;

            double left = Canvas.GetLeft(element);
            // Only differences beyond 0.5 update the cache, so small steps add up: with lastLeft
            // 10, a left of 10.4 is ignored and 10.6 counts.
            if (Math.Abs(lastLeft - left) > 0.5)
            {
                lastLeft = left;
                changed = true;
            }

            double top = Canvas.GetTop(element);
            if (Math.Abs(lastTop - top) > 0.5)
            {
                lastTop = top;
                changed = true;
            }

            double width = element.ActualWidth;
            if (Math.Abs(lastWidth - width) > 0.5)
            {
                lastWidth = width;
                changed = true;
            }

            double height = element.ActualHeight;
            if (Math.Abs(lastHeight - height) > 0.5)
            {
                lastHeight = height;
                changed = true;
            }

            RotatePositionType rotatePosition = ShapeRotate.GetRotatePosition(element);
            if (lastRotatePosition != rotatePosition)
            {
                lastRotatePosition = rotatePosition;
                changed = true;
            }

            double angle = ShapeRotate.GetAngle(element);
            if (Math.Abs(lastAngle - angle) > 0.5)
            {
                lastAngle = angle;
                changed = true;
            }

            bool isLocked = DesignTimeProperties.GetIsLocked(element);
            if (lastIsLocked != isLocked)
            {
                lastIsLocked = isLocked;
                changed = true;
            }

            return changed;
        }

        protected abstract void DoArrange(AdornerPanel panel, UIElement child, Size finalSize);
    }
}
