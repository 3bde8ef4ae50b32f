/*
 * Positions a rotation thumb on one of eight handle points around the adorned graphic and turns it
 * to match. DoArrange reads the thumb's size and the shape's size. It maps the chosen handle point
 * from the shape's model coordinates into root coordinates with a matrix from MatrixHelper, then
 * arranges the thumb centred on that point. The thumb's render rotation is the shape's own angle
 * from ShapeRotate plus a fixed offset that grows by 45 degrees for each handle, going clockwise
 * from the top-left corner.
 */
using ICSharpCode.WpfDesign.Adorners;
using System;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Controls;
using FenviDor.GraphicsDesigner.Presentation.Media;



namespace Designer.Adorners.Rotation
{
	/// <summary>
	/// The thumb's Alignment alone decides which handle point it sits on and how far it is turned.
	/// </summary>
	internal class RotateThumbArranger : AdornerArrangerBase
	{
		/// <summary>
		/// a is the adorner panel whose AdornedElement is the shape, b is the child to place, and
		/// size is the arrange size, used only when the shape lacks an explicit Width or Height.
		/// </summary>
		protected override void DoArrange(AdornerPanel a, UIElement b, Size size)
		{
			
			var designer = b as RotateThumb;
			
            var container = a.AdornedElement as GraphicsBase;
            
            Double thumbWidth, thumbHeight, halfWidth, halfHeight, shapeWidth, shapeHeight;
            Matrix modelToRoot;
            Double modelAngle;
            Point location;   

            // Any child that is not a RotateThumb is left unarranged.
            if (designer is RotateThumb)
            {
                thumbWidth = (designer as RotateThumb).Width;
                thumbHeight = (designer as RotateThumb).Height;

                // Half sizes are subtracted from the mapped point below so that the thumb's
                // centre, not its top-left corner, lands on the handle.
                halfWidth = thumbWidth / 2;
                halfHeight = thumbHeight / 2;
                
                // A GraphicsBase with explicit Width and Height supplies the handle geometry; if
                // either is NaN or the element is not a GraphicsBase, the arrange size is used
                // instead.
                if (container != null && !double.IsNaN(container.Width) && !double.IsNaN(container.Height))
                {
                    shapeWidth = container.Width;
                    shapeHeight = container.Height;
                }
                else
                {
                	shapeWidth = size.Width;
                	shapeHeight = size.Height;
                }

                // Handle points are computed in the shape's model space and mapped to root space
                // here, so they follow the shape's transform rather than its layout box.
                modelToRoot = MatrixHelper.GetModelToRoot(container);
                modelAngle = ShapeRotate.GetAngle(a.AdornedElement);
                
                // The offsets are TopLeft 0, Top 45, TopRight 90, Right 135, BottomRight 180,
                // Bottom 225, BottomLeft 270 and Left -45.
                if (designer.Alignment == PlacementAlignment.TopLeft)
                {
                    location = modelToRoot.Transform(new Point(0, 0));

                    RotateTransform rt = new RotateTransform(modelAngle);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.Top)
                {
                    location = modelToRoot.Transform(new Point(shapeWidth / 2, 0));

                    RotateTransform rt = new RotateTransform(modelAngle + 45);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                    return;
                }
                else if (designer.Alignment == PlacementAlignment.TopRight)
                {
                    location = modelToRoot.Transform(new Point(shapeWidth, 0));

                    RotateTransform rt = new RotateTransform(modelAngle + 90);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.Right)
                {
                    // Example: with a 16 by 16 thumb, a 100 by 60 shape and an identity matrix,
                    // the point is (100, 30) and the thumb is arranged at (92, 22, 16, 16).
                    location = modelToRoot.Transform(new Point(shapeWidth, shapeHeight / 2));

                    RotateTransform rt = new RotateTransform(modelAngle + 135);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.BottomRight)
                {
                    location = modelToRoot.Transform(new Point(shapeWidth, shapeHeight));

                    RotateTransform rt = new RotateTransform(modelAngle + 180);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.Bottom)
                {
                    location = modelToRoot.Transform(new Point(shapeWidth / 2, shapeHeight));

                    RotateTransform rt = new RotateTransform(modelAngle + 225);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.BottomLeft)
                {
                    location = modelToRoot.Transform(new Point(0, shapeHeight));

                    RotateTransform rt = new RotateTransform(modelAngle + 270);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
                else if (designer.Alignment == PlacementAlignment.Left)
                {
                    location = modelToRoot.Transform(new Point(0, shapeHeight / 2));

                    // Minus 45 is the same turn as 315, which continues the sequence after
                    // BottomLeft's 270; an alignment matching none of these branches leaves the
                    // thumb unarranged.
                    RotateTransform rt = new RotateTransform(modelAngle - 45);
                    b.RenderTransform = rt;
                    b.Arrange(new Rect(location.X - halfWidth, location.Y - halfHeight, thumbWidth, thumbHeight));
                }
            }
		}
	}
}
