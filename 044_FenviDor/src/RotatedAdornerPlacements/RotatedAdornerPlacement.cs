/*
 * Decides when an adorner around a canvas element needs a new layout. Arrange ignores elements
 * that are not FrameworkElements. It compares the element's canvas position, actual size, rotate
 * position, angle and lock flag with the values cached from the previous call, and calls the
 * subclass's DoArrange only when one of them differs.
 */
using ICSharpCode.WpfDesign.Adorners;
using System;
using System.Windows;
using System.Windows.Controls;

namespace RotatedAdornerPlacements
{
    abstract class RotatedAdornerPlacement : AdornerPlacement
    {
        /// <summary>
        /// These fields hold a snapshot from the last check and start at their defaults, so an
        /// element that matches every default on the first call is not arranged.
        /// </summary>
        double oldLeft;
        double oldLockLeft;
        double oldWidth;
        double oldHeight;

        FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType oldRotatePosition;
        double oldAngle;
        bool oldIsLocked;

        protected abstract void DoArrange(AdornerPanel panel, UIElement adorner, Size constraintSize);
        public sealed override void Arrange(AdornerPanel panel, UIElement adorner, Size constraintSize)
        {
            var element = panel.AdornedElement as FrameworkElement;
            if (element == null)
                return;
            else if (checkPosition(element, constraintSize))
            {
                DoArrange(panel, adorner, constraintSize);
            }
        }

        private bool checkPosition(FrameworkElement element, Size constraintSize)
        {
            // When both dimensions are under half a unit, nothing is laid out and the cache is
            // left unchanged, so the next real size still counts as a change.
            if (Math.Abs(constraintSize.Height) < 0.5 && Math.Abs(constraintSize.Width) < 0.5)
                return false;

            // Every check runs and refreshes its cache even after an earlier check has found a
            // change, which keeps the snapshot complete.
            bool isArranged = false;

            var left = Canvas.GetLeft(element);
            // Numbers use a 0.5 tolerance: a Left that moves from 10 to 10.4 does nothing, while
            // 10.6 triggers a rearrange and is cached.
            if (Math.Abs(oldLeft - left) > 0.5)
            {
                oldLeft = left;
                isArranged = true;
            }

            var newLeft = Canvas.GetTop(element);
            // Holds the element's Canvas.Top value.
            if (Math.Abs(oldLockLeft - newLeft) > 0.5)
            {
                oldLockLeft = newLeft;
                isArranged = true;
            }

            var actualWidth = element.ActualWidth;
            if (Math.Abs(oldWidth - actualWidth) > 0.5)
            {
                oldWidth = actualWidth;
                isArranged = true;
            }

            var actualHeight = element.ActualHeight;
            if (Math.Abs(oldHeight - actualHeight) > 0.5)
            {
                oldHeight = actualHeight;
                isArranged = true;
            }

            FenviDor.GraphicsDesigner.Presentation.Media.RotatePositionType newRotatePosition =
                FenviDor.GraphicsDesigner.Presentation.Media.ShapeRotate.GetRotatePosition(element);
            // Enum and bool values are compared exactly, with no tolerance.
            if (oldRotatePosition != newRotatePosition)
            {
                oldRotatePosition = newRotatePosition;
                isArranged = true;
            }

            var newAngle = FenviDor.GraphicsDesigner.Presentation.Media.ShapeRotate.GetAngle(element);
            if (Math.Abs(oldAngle - newAngle) > 0.5)
            {
                oldAngle = newAngle;
                isArranged = true;
            }

            var newIsLocked = FenviDor.GraphicsDesigner.Presentation.Shapes.DesignTimeProperties.GetIsLocked(element);
            if (oldIsLocked != newIsLocked)
            {
                oldIsLocked = newIsLocked;
                isArranged = true;
            }

            return isArranged;
        }
    }
}
