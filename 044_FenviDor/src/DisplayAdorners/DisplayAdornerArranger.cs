/*
 * Places the width and height displays beside the selected element and makes each follow the
 * element's transform. Each display sits in a 22-pixel strip offset 10 from the element, and its
 * render transform is the element's matrix moved to that strip's origin.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner;
using AdornerLayouts;

namespace DisplayAdorners
{
    /// <summary>
    /// places the width and height displays of the selection
    /// </summary>
    internal class DisplayAdornerArranger : RotatePlacementBase
    {
        protected override void DoArrange(ICSharpCode.WpfDesign.Adorners.AdornerPanel panel, UIElement adorner, Size adornedElementSize)
        {
            var adornedElement = panel.AdornedElement as FrameworkElement;
            // Only a framework element supplies the actual size needed for the offsets; otherwise
            // the adorner is left unarranged.
            if (adornedElement == null)
            {
                return;
            }

            var transform = DesignItemExtension.GetTransformMatrix(panel.AdornedDesignItem);
            if (adorner is ICSharpCode.WpfDesign.Designer.Controls.WidthDisplay)
            {
                // Matrix is a value type, so each branch edits its own copy.
                var widthMatrix = transform;
                // Shifting by the strip offset before the element matrix and back after it makes
                // the display transform with the element; with ActualHeight 40, points move down
                // 50, transform, then move up 50.
                widthMatrix.TranslatePrepend(0, 10 + adornedElement.ActualHeight);
                widthMatrix.Translate(0, -(10 + adornedElement.ActualHeight));
                adorner.RenderTransform = new MatrixTransform(widthMatrix);
                adorner.Arrange(new Rect(0, adornedElementSize.Height + 10, adornedElementSize.Width, 22)); //the width display is 10 under the selection
            }
            else if (adorner is ICSharpCode.WpfDesign.Designer.Controls.HeightDisplay)
            {
                var heightMatrix = transform;
                // The same shift is applied along x, because this display sits to the right of the
                // element.
                heightMatrix.TranslatePrepend(10 + adornedElement.ActualWidth, 0);
                heightMatrix.Translate(-(10 + adornedElement.ActualWidth), 0);
                adorner.RenderTransform = new MatrixTransform(heightMatrix);
                adorner.Arrange(new Rect(adornedElementSize.Width + 10, 0, 22, adornedElementSize.Height)); //the height display is 10 right of the selection
            }
        }
    }
}
