/*
 * Places a rotate handle at one of eight points on the edge of the adorned shape: the four corners
 * and the four edge midpoints. DoArrange maps the chosen local point through the shape's element
 * matrix, centres the thumb on the result and turns the thumb by the shape's rotation angle plus a
 * fixed offset for that position. The offsets go round the shape clockwise from the top-left
 * corner in 45 degree steps. A handle's arrow therefore keeps the same direction relative to the
 * shape however far the shape is rotated.
 */
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Extensions;

using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Controls;
using System.Runtime.Remoting.Messaging;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using ElementLayout;
using RotatedAdornerPlacements;

namespace FenviDor.GraphicsDesigner.Presentation
{
    internal class RotateThumbArranger : RotatedAdornerPlacement
    {
        protected override void DoArrange(AdornerPanel panel, UIElement element, Size finalSize)
        {
            RotateThumb thumb = element as RotateThumb;
            // Only RotateThumb children are arranged; any other element on the panel is left
            // untouched.
            if (thumb == null)
            {
                return;
            }
            // This is null when the adorned element is not a GraphicsBase, and the null is then
            // passed on to GetElementMatrix.
            GraphicsBase graphicsBase = panel.AdornedElement as GraphicsBase;
            double width = thumb.Width;
            double height = thumb.Height;
            double midWidth = width / 2;
            double midHeight = height / 2;

            // The panel's final size is used unless the shape has an explicit Width and Height; an
            // auto size is NaN. Example: a shape with Width 100 and Height 50 gives a container of
            // 100x50 whatever finalSize is.
            Size container = finalSize;
            if (graphicsBase != null && !double.IsNaN(graphicsBase.Width) && !double.IsNaN(graphicsBase.Height))
            {
                container.Width = graphicsBase.Width;
                container.Height = graphicsBase.Height;
            }

            Matrix matrix = ElementLayoutExtensions.GetElementMatrix(graphicsBase);

            // The shape's current rotation is added to every handle's offset, so all handles
            // follow the shape.
            double angle = ShapeRotate.GetAngle(panel.AdornedElement);

            switch (thumb.Alignment)
            {
                case PlacementAlignment.Left:
                    // The local point is on the left edge at half height; it is centred on the
                    // thumb by subtracting half the thumb's size. Example: a 10x10 thumb on a
                    // 100x50 shape with an identity matrix is arranged at (-5, 20, 10, 10).
                    Point pointLeft = matrix.Transform(new Point(0.0, container.Height / 2));
                    // The -45 offset is the same as 315, which puts it between BottomLeft (270)
                    // and TopLeft (0). With angle 30 the thumb is turned by -15 degrees.
                    RotateTransform middleRotate = new RotateTransform(angle - 45);
                    element.RenderTransform = middleRotate;
                    element.Arrange(new Rect(pointLeft.X - midWidth, pointLeft.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.Right:
                    Point pointRight = matrix.Transform(new Point(container.Width, container.Height / 2));
                    // Right sits between TopRight (90) and BottomRight (180). With angle 30 the
                    // thumb is turned by 165 degrees.
                    RotateTransform middleRotate2 = new RotateTransform(angle + 135);
                    element.RenderTransform = middleRotate2;
                    element.Arrange(new Rect(pointRight.X - midWidth, pointRight.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.Top:
                    Point pointTop = matrix.Transform(new Point(container.Width / 2, 0.0));
                    RotateTransform middleRotate3 = new RotateTransform(angle + 45);
                    element.RenderTransform = middleRotate3;
                    element.Arrange(new Rect(pointTop.X - midWidth, pointTop.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.Bottom:
                    Point pointBottom = matrix.Transform(new Point(container.Width / 2, container.Height));
                    RotateTransform middleRotate4 = new RotateTransform(angle + 225);
                    element.RenderTransform = middleRotate4;
                    element.Arrange(new Rect(pointBottom.X - midWidth, pointBottom.Y - midHeight, width, height));
                    break;
                
                case PlacementAlignment.TopLeft:
                    Point pointTopLeft = matrix.Transform(new Point(0.0, 0.0));
                    // The top-left corner is the zero point of the clockwise sequence.
                    RotateTransform topLeftRotate = new RotateTransform(angle);
                    element.RenderTransform = topLeftRotate;
                    element.Arrange(new Rect(pointTopLeft.X - midWidth, pointTopLeft.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.TopRight:
                    Point pointTopRight = matrix.Transform(new Point(container.Width, 0.0));
                    RotateTransform topRightRotate = new RotateTransform(angle + 90);
                    element.RenderTransform = topRightRotate;
                    element.Arrange(new Rect(pointTopRight.X - midWidth, pointTopRight.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.BottomLeft:
                    Point pointBottomLeft = matrix.Transform(new Point(0.0, container.Height));
                    RotateTransform bottomLeftRotate = new RotateTransform(angle + 270);
                    element.RenderTransform = bottomLeftRotate;
                    element.Arrange(new Rect(pointBottomLeft.X - midWidth, pointBottomLeft.Y - midHeight, width, height));
                    break;
                case PlacementAlignment.BottomRight:
                    Point pointBottomRight = matrix.Transform(new Point(container.Width, container.Height));
                    // The corners go 0, 90, 180, 270 from top-left clockwise, so bottom-right
                    // comes before bottom-left.
                    RotateTransform bottomRightRotate = new RotateTransform(angle + 180);
                    element.RenderTransform = bottomRightRotate;
                    element.Arrange(new Rect(pointBottomRight.X - midWidth, pointBottomRight.Y - midHeight, width, height));
                    // Any Alignment value not listed here falls through without Arrange, and the
                    // thumb keeps its previous RenderTransform and layout.
                    break;
            }   
        }
    }
}
