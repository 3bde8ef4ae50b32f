/*
 * Places a resize thumb on the adorned element, choosing its spot from the thumb's horizontal and
 * vertical alignment and giving it a rotate transform from the same inputs so it follows the
 * element's rotation.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign.Adorners;
using AdornerLayouts;
using MatrixHelpers;
using FenviDor.GraphicsDesigner.Controls;

namespace ResizeThumbLayout
{
    class ResizeThumbArranger : RotatePlacementBase
    {
        protected override void DoArrange(AdornerPanel panel, UIElement child, Size size)
        {
            CustomResizeThumb thumb = child as CustomResizeThumb;
            // Any child that is not a CustomResizeThumb, including null, throws, because its
            // Alignment drives the placement.
            if (thumb == null)
            {
                throw new System.ArgumentNullException();
            }

            FrameworkElement element = panel.AdornedElement as FrameworkElement;
            // The element's actual size replaces the passed size only for a FrameworkElement whose
            // dimensions are not NaN.
            if (element != null && !double.IsNaN(element.ActualWidth) && !double.IsNaN(element.ActualHeight))
            {
                size = new Size(element.ActualWidth, element.ActualHeight);
            }

            child.RenderTransform = RotationHelper.CreateRotateTransform(panel.AdornedElement, size, 8, 8,
                2, 2,
                thumb.Alignment.Horizontal, thumb.Alignment.Vertical);
            // The arrange rectangle uses the same size, constants and alignment as the transform,
            // keeping the two in step.
            child.Arrange(RotationHelper.CalculateArrangeRect(size, 8, 8,
                2, 2,
                thumb.Alignment.Horizontal, thumb.Alignment.Vertical));
        }
    }
}
