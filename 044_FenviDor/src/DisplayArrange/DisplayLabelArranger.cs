/*
 * Places width and height labels beside a designer item, turned by the item's own transform
 * matrix. The width label gets a 22-unit strip 10 units below the item. The height label gets a
 * 22-unit strip 10 units to its right. Other adorner types, and items that are not
 * FrameworkElements, are left unarranged.
 */
namespace DisplayArrange
{
    using System.Windows;
    using ICSharpCode.WpfDesign.Designer.Controls;
    using System.Windows.Media;
    using FenviDor.GraphicsDesigner;
    using RotatedAdornerPlacements;

    internal class DisplayLabelArranger : RotatedAdornerPlacement
    {
        // Methods
        protected override void DoArrange(ICSharpCode.WpfDesign.Adorners.AdornerPanel panel, UIElement adornerElement, Size finalSize)
        {
            FrameworkElement adornedElement = panel.AdornedElement as FrameworkElement;
            if (adornedElement == null)
            {
                return;
            }

            Matrix matrix = DesignItemExtension.GetTransformMatrix(panel.AdornedDesignItem);

            if (adornerElement is WidthDisplay)
            {
                // Prepending and then removing the 10 + ActualHeight offset makes the matrix act
                // about the item's origin rather than the label's own top-left. With an identity
                // matrix the two shifts cancel, so nothing moves.
                matrix.TranslatePrepend(0.0, 10.0 + adornedElement.ActualHeight);
                matrix.Translate(0.0, -(10.0 + adornedElement.ActualHeight));
                adornerElement.RenderTransform = new MatrixTransform(matrix);
                adornerElement.Arrange(new Rect(0.0, finalSize.Height + 10.0, finalSize.Width, 22.0));
            }
            else if (adornerElement is HeightDisplay)
            {
                matrix.TranslatePrepend(10.0 + adornedElement.ActualWidth, 0.0);
                matrix.Translate(-(10.0 + adornedElement.ActualWidth), 0.0);
                adornerElement.RenderTransform = new MatrixTransform(matrix);
                // The same offset trick as the width label, applied along the x axis instead.
                adornerElement.Arrange(new Rect(finalSize.Width + 10.0, 0.0, 22.0, finalSize.Height));
            }
        }
    }
}
