/*
 * Places the width and height dimension labels beside an adorned element so they follow its
 * transform. The width label sits 10 units below the element in a 22-unit-high strip, and the
 * height label sits 10 units to its right in a 22-unit-wide strip. Children of any other type are
 * not arranged here.
 */
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;

namespace DisplayArrange
{
    internal class DimensionDisplayArranger : AdornerPlacementBase
    {
        protected override void DoArrange(AdornerPanel panel, UIElement child,
            Size finalSize)
        {
            var adornedElement = panel.AdornedElement as FrameworkElement;
            if (adornedElement == null) return;

            var matrix = panel.AdornedDesignItem.GetTransformMatrix();
            //宽度标注
            if (child is WidthDisplay)
            {
                // The element's transform is applied about a point 10 + ActualHeight above the
                // label. With a height of 50, the label's origin is moved up 60 units, transformed
                // with the element, and moved back, so it rotates and scales with the element.
                matrix.TranslatePrepend(0, 10 + adornedElement.ActualHeight);
                matrix.Translate(0, -(10 + adornedElement.ActualHeight));
                child.RenderTransform = new MatrixTransform(matrix);
                child.Arrange(new Rect(0, finalSize.Height + 10, finalSize.Width, 22));
                return;
            }


            if (child is HeightDisplay)
            {
                // Matrix is a value type, so this copy changes only the height label's transform.
                var matrixTemp = matrix;
                matrixTemp.TranslatePrepend(10 + adornedElement.ActualWidth, 0);
                matrixTemp.Translate(-(10 + adornedElement.ActualWidth), 0);
                child.RenderTransform = new MatrixTransform(matrixTemp);
                child.Arrange(new Rect(finalSize.Width + 10, 0, 22, finalSize.Height));
            }
        }
    }
}
