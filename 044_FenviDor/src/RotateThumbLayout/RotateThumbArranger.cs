/*
 * Places up to eight rotate thumbs at the corners and edge midpoints of a selected graphic and
 * turns each thumb to follow the shape's rotation. DoArrange takes the drawing size from the
 * adorned element when it has an explicit width and height, and otherwise from the panel's final
 * size. It maps each anchor point through the element's size matrix, centres the thumb on the
 * mapped point, and sets a rotation of the shape's angle plus a fixed offset for the thumb's
 * alignment.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using AdornerLayouts;
using ElementGeometry;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace RotateThumbLayout
{
    /// <summary>
    /// Places the rotate thumbs around the adorned shape.
    /// </summary>
    internal class RotateThumbArranger : RotatePlacementBase
    {
        #region Arrange

        /// <summary>
        /// Performs arranging of the layout.
        /// </summary>
        /// <param name="a">The adorner panel.</param>
        /// <param name="child">The child to arrange.</param>
        /// <param name="finalSize">The available size.</param>
        protected override void DoArrange(AdornerPanel a, UIElement child, Size finalSize)
        {
            // Children that are not rotate thumbs are never arranged by this method.
            var thumb = child as RotateThumb;
            if (thumb != null)
            {
                var item = a.AdornedElement as GraphicsBase;
                // An explicit element size overrides the panel size, but only when both Width and
                // Height are set (not NaN).
                if (item != null && !double.IsNaN(item.Width) && !double.IsNaN(item.Height))
                {
                    // Scale
                    finalSize = new Size(item.Width, item.Height);
                }

                var width = thumb.Width;
                var height = thumb.Height;
                // Subtracting half the thumb size from the anchor centres the thumb on it: for a
                // 20×20 thumb, an anchor at (100, 30) gives a rect starting at (90, 20).
                var shift_x = width / 2;
                var shift_y = height / 2;

                var designW = finalSize.Width;
                var designH = finalSize.Height;

                // Anchor points are given in unscaled design coordinates and converted by this
                // matrix, so the thumbs follow the element's size transform.
                var matx = ElementExtensions.GetSizeMatrix(item);

                var angle = ShapeRotate.GetAngle(a.AdornedElement);

                // Anchors p0–p7 run clockwise from the top-right corner, through the right, bottom
                // and left edges, and end at the top midpoint.
                var p0 = matx.Transform(new Point(designW, 0));
                var p1 = matx.Transform(new Point(designW, designH / 2));
                var p2 = matx.Transform(new Point(designW, designH));

                var p3 = matx.Transform(new Point(designW / 2, designH));

                var p4 = matx.Transform(new Point(0, designH));
                var p5 = matx.Transform(new Point(0, designH / 2));
                var p6 = matx.Transform(new Point(0, 0));

                var p7 = matx.Transform(new Point(designW / 2, 0));

                // Rotation offsets rise by 45° per step clockwise from TopLeft (0°) through Top
                // 45°, TopRight 90°, Right 135°, BottomRight 180°, Bottom 225° and BottomLeft
                // 270°. A shape at 30° therefore turns its BottomRight thumb by 210°.
                if (thumb.Alignment.Equals(PlacementAlignment.TopRight))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 90);
                    child.Arrange(new Rect(p0.X - shift_x, p0.Y - shift_y, width, height));
                    return;
                }

                if (thumb.Alignment.Equals(PlacementAlignment.Right))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 135);
                    child.Arrange(new Rect(p1.X - shift_x, p1.Y - shift_y, width, height));
                    return;
                }

                if (thumb.Alignment.Equals(PlacementAlignment.BottomRight))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 180);
                    child.Arrange(new Rect(p2.X - shift_x, p2.Y - shift_y, width, height));
                    return;
                }

                if (thumb.Alignment.Equals(PlacementAlignment.Bottom))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 225);
                    child.Arrange(new Rect(p3.X - shift_x, p3.Y - shift_y, width, height));
                    return;
                }

                if (thumb.Alignment.Equals(PlacementAlignment.BottomLeft))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 270);
                    child.Arrange(new Rect(p4.X - shift_x, p4.Y - shift_y, width, height));
                    return;
                }

                // Left uses −45° instead of 315°, which gives the same turn and completes the 45°
                // sequence.
                if (thumb.Alignment.Equals(PlacementAlignment.Left))
                {
                    thumb.RenderTransform = new RotateTransform(angle - 45);
                    child.Arrange(new Rect(p5.X - shift_x, p5.Y - shift_y, width, height));
                    return;
                }

                if (thumb.Alignment.Equals(PlacementAlignment.TopLeft))
                {
                    thumb.RenderTransform = new RotateTransform(angle);
                    child.Arrange(new Rect(p6.X - shift_x, p6.Y - shift_y, width, height));
                    return;
                }

                // A thumb whose alignment matches none of the eight cases is neither transformed
                // nor arranged.
                if (thumb.Alignment.Equals(PlacementAlignment.Top))
                {
                    thumb.RenderTransform = new RotateTransform(angle + 45);
                    child.Arrange(new Rect(p7.X - shift_x, p7.Y - shift_y, width, height));
                    return;
                }
            }
        }
        #endregion
    }
}
