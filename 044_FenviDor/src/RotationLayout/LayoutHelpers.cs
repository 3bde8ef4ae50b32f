/*
 * Geometry helpers for a WPF designer that rotate, align and place a width×height thumb against an
 * element of a given size. The rotation anchor comes from the element's ShapeRotate rotate
 * position, either as a 0–1 ratio or scaled to a size. ComputeAlignmentPoint gives the thumb's
 * offset against that size, and the arrange, rotate and matrix builders all apply that same
 * offset, so their results line up in the thumb's own coordinates. Element matrices come from
 * PropertiesParser and FGLMatrix.FGLGetMatrix over a rectangle at the origin, and
 * ComputeRotatedBounds rebuilds a scaled rotated rectangle before ComputeTransformedBounds places
 * it.
 */
using System;
using System.Windows;
using System.Windows.Media;

using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FGLMatrix = FenviDor.GraphicsDesigner.Presentation.Win32.Functions.FGLMatrix;

namespace RotationLayout
{
	internal static class LayoutHelpers
	{
        /// <summary>
        /// Maps the element's rotate position to a point as a fraction of its size, so RightBottom
        /// gives (1,1); any unmatched value falls to the origin (0,0).
        /// </summary>
        public static Point GetRotateOriginRatio(object element)
        {
        	switch (ShapeRotate.GetRotatePosition((DependencyObject)element)) {
                case RotatePositionType.Center:
                    return new Point(0.5, 0.5);
                case RotatePositionType.CenterBottom:
                    return new Point(0.5, 1);
                case RotatePositionType.CenterTop:
                    return new Point(0.5, 0);
                case RotatePositionType.LeftBottom:
                    return new Point(0, 1);
                case RotatePositionType.LeftCenter:
                    return new Point(0, 0.5);
                case RotatePositionType.LeftTop:
                    return new Point(0, 0);
                case RotatePositionType.RightBottom:
                    return new Point(1, 1);
                case RotatePositionType.RightCenter:
                    return new Point(1, 0.5);
                case RotatePositionType.RightTop:
                    return new Point(1, 0);
                default:
                    return new Point();
            }
		}
		
		/// <summary>
		/// Same mapping as GetRotateOriginRatio but scaled to size, so Center on 200×100 gives
		/// (100,50); unmatched values give (0,0).
		/// </summary>
		public static Point ComputeRotatePoint(object element, Size size)
        {
			switch (ShapeRotate.GetRotatePosition((DependencyObject)element)) {
                case RotatePositionType.Center:
                    return new Point(size.Width/2, size.Height/2);
                case RotatePositionType.CenterBottom:
                    return new Point(size.Width/2, size.Height);
                case RotatePositionType.CenterTop:
                    return new Point(size.Width/2, 0);
                case RotatePositionType.LeftBottom:
                    return new Point(0, size.Height);
                case RotatePositionType.LeftCenter:
                    return new Point(0, size.Height/2);
                case RotatePositionType.LeftTop:
                    return new Point(0, 0);
                case RotatePositionType.RightBottom:
                    return new Point(size.Width, size.Height);
                case RotatePositionType.RightCenter:
                    return new Point(size.Width, size.Height/2);
                case RotatePositionType.RightTop:
                    return new Point(size.Width, 0);
                default:
                    return new Point();
            }
        }
		
        /// <summary>
        /// Computes the top-left offset of a width×height box placed against size, and both
        /// divisors must be nonzero. With size.Width 100, width 10 and divisor 2, Left gives -5,
        /// Center gives (100-10)/2 = 45 and Right gives 100 - 10/2 = 95. Unmatched alignments such
        /// as Stretch leave that axis at 0, and the vertical axis follows the same pattern.
        /// </summary>
        public static Point ComputeAlignmentPoint(Size size,double width, double height, double thumbWidthDivide,double thumbHeighDivide,HorizontalAlignment horAlign, VerticalAlignment verAlign)
        {
            if (thumbWidthDivide == 0)
                throw new ArgumentException("thumbWidthDivide can not be Zero.");
            if (thumbHeighDivide == 0)
                throw new ArgumentException("thumbHeighDivide can not be Zero.");

            var thumbCenterHotPoint = new Point();
            switch (horAlign) {
                case HorizontalAlignment.Left:
                    thumbCenterHotPoint.X -= (width / thumbWidthDivide);
                    break;
                case HorizontalAlignment.Center:
                    thumbCenterHotPoint.X += ((size.Width - width) / thumbWidthDivide);
                    break;
                case HorizontalAlignment.Right:
                    thumbCenterHotPoint.X += (size.Width - width / thumbWidthDivide);
                    break;
            }
            switch (verAlign) {
                case VerticalAlignment.Top:
                    thumbCenterHotPoint.Y -= (height / thumbHeighDivide);
                    break;
                case VerticalAlignment.Center:
                    thumbCenterHotPoint.Y += (size.Height - height) / thumbHeighDivide;
                    break;
                case VerticalAlignment.Bottom:
                    thumbCenterHotPoint.Y += (size.Height - height / thumbHeighDivide);
                    break;
            }
            return thumbCenterHotPoint;
        }

        /// <summary>
        /// Returns the width×height box moved by the alignment offset, so Left/Top with a 10×10 box
        /// and divisors of 2 gives the rect (-5,-5,10,10).
        /// </summary>
        public static Rect ComputeArrangeRect(Size size, double width, double height, double thumbWidthDivide, double thumbHeighDivide, HorizontalAlignment horAlign, VerticalAlignment verAlign)
        {
            var rect = new Rect(0, 0, width, height);

            var point = ComputeAlignmentPoint(size, width, height, thumbWidthDivide, thumbHeighDivide, horAlign, verAlign);
            rect.X += point.X;
            rect.Y += point.Y;
            return rect;
        }

        /// <summary>
        /// Builds a rotation by the element's ShapeRotate angle around its rotate point, expressed
        /// relative to the aligned box rather than to size.
        /// </summary>
        public static Transform CreateRotateTransform(object element, Size size, double width, double height, double thumbWidthDivide, double thumbHeighDivide, HorizontalAlignment horAlign, VerticalAlignment verAlign)
        {
            var angle = ShapeRotate.GetAngle((DependencyObject)element);
            var hotPoint = ComputeRotatePoint(element, size);

            Point translatePoint;
            var hotPointP = new Point(hotPoint.X, hotPoint.Y);
            translatePoint = ComputeAlignmentPoint(size, width, height, thumbWidthDivide, thumbHeighDivide, horAlign, verAlign);

            // Subtracting the alignment offset moves the centre into the box's coordinates: Center
            // on 100×50 with a 10×10 Left/Top box and divisors of 2 gives (50,25) - (-5,-5) =
            // (55,30).
            hotPointP.X -= translatePoint.X;
            hotPointP.Y -= translatePoint.Y;

            return new RotateTransform(angle, hotPointP.X, hotPointP.Y);
        }

        /// <summary>
        /// Gives the element's matrix, built from its parsed drawing parameters over a rectangle of
        /// size at the origin and conjugated by the alignment offset.
        /// </summary>
        public static Matrix BuildElementMatrix(object element, Size size, double width, double height, double thumbWidthDivide, double thumbHeighDivide, HorizontalAlignment horAlign, VerticalAlignment verAlign)
        {
            var drawPrm = PropertiesParser.ParseForMatrix((UIElement)element);
            var matrix = FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(0, 0, size.Width, size.Height)), drawPrm);

            var translatePoint = ComputeAlignmentPoint(size, width, height, thumbWidthDivide, thumbHeighDivide, horAlign, verAlign);
            // Prepending the offset and appending its negation moves a point from the box's
            // coordinates into size coordinates, transforms it, then moves it back; dropping
            // either step shifts the result by the offset.
            matrix.TranslatePrepend(translatePoint.X, translatePoint.Y);
            matrix.Translate(-translatePoint.X, -translatePoint.Y);
            
            return matrix;
        }

        /// <summary>
        /// Throws on null and returns identity when the item's View is not a GraphicsBase;
        /// otherwise it uses the view's own Width and Height. The cast to DesignItem throws for
        /// other object types.
        /// </summary>
        public static Matrix GetDesignItemMatrix(object designItem)
        {
            if (designItem == null)
                throw new ArgumentNullException("designItem");

            var graphicsBase = ((DesignItem)designItem).View as GraphicsBase;

            if (graphicsBase == null)
                return Matrix.Identity;
            else
                return CreateBoundsMatrix(graphicsBase, graphicsBase.Width, graphicsBase.Height);
        }

        /// <summary>
        /// Works like GetDesignItemMatrix but uses the width and height given by the caller instead
        /// of the view's.
        /// </summary>
        public static Matrix GetSizedItemMatrix(object designItem, double width, double height)
        {
            if (designItem == null)
                throw new ArgumentNullException("designItem");

            var graphicsBase = ((DesignItem)designItem).View as GraphicsBase;

            if (graphicsBase == null)
                return Matrix.Identity;
            else
                return CreateBoundsMatrix(graphicsBase, width, height);
        }

        /// <summary>
        /// The element must be both a UIElement and a FrameworkElementBase, since both casts are
        /// made. Its drawing parameters, together with its ColorBits, become a matrix over a
        /// width×height rectangle at the origin.
        /// </summary>
        public static Matrix CreateBoundsMatrix(object element, double width, double height)
        {
            var drawPrm = PropertiesParser.Parse((UIElement)element, ((FrameworkElementBase)element).ColorBits);
            return FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(new Point(0, 0), new Size(width, height))), drawPrm);
        }

        /// <summary>
        /// Rotates by angle degrees about a hot point given as a ratio, so (0.5,0.5) on 200×100
        /// rotates about (100,50). Translating to the origin first and back afterwards keeps that
        /// point fixed.
        /// </summary>
        public static Matrix CreateScaledRotationMatrix(Point hotPoint, double angle, double width, double height)
        {
            var hotX = hotPoint.X * width;
            var hotY = hotPoint.Y * height;
            var matrix = Matrix.Identity;
            matrix.Translate(-hotX, -hotY);
            matrix.Rotate(angle);
            matrix.Translate(hotX, hotY);
            return matrix;
        }

        /// <summary>
        /// Places a rect of the given size so that a ratio point of it, mapped through matrix,
        /// lands on a target point.
        /// </summary>
        public static Rect ComputeTransformedBounds(Matrix matrix, Rect rect, Point hotPoint, Size size, Point lastHotPoint, Point newHotPoint)
        {
            // Scaling the hot point ratio by the change in size makes the matrix pivot around how
            // far the anchor moves as the rect grows from rect to size. With equal sizes the shift
            // is zero and the matrix is used unchanged.
            hotPoint.X *= size.Width - rect.Width;
            hotPoint.Y *= size.Height - rect.Height;
            matrix.TranslatePrepend(-hotPoint.X, -hotPoint.Y);
            matrix.Translate(hotPoint.X, hotPoint.Y);

            // lastHotPoint is a ratio of the new size, and the gap between where the matrix puts
            // it and newHotPoint becomes the returned rect's position.
            var nowPoint = matrix.Transform(new Point(lastHotPoint.X * size.Width, lastHotPoint.Y * size.Height));
            var translate = newHotPoint - nowPoint;
            return new Rect(translate.X, translate.Y, size.Width, size.Height);
        }

        /// <summary>
        /// Scales a transformed rectangle by scaleX and scaleY along screen axes while keeping it a
        /// rectangle at angle, then returns its new bounds through ComputeTransformedBounds.
        /// </summary>
        public static Rect ComputeRotatedBounds(Matrix matrix, Rect rect, Point hotPoint, double angle, double scaleX, double scaleY)
        {
            var vertexWillRotate = new Point[4];

            // Matrix is a value type, so translatedMatrix is a copy. The untouched matrix is passed on to
            // ComputeTransformedBounds below.
            var translatedMatrix = matrix;
            translatedMatrix.Translate(rect.Left, rect.Top);
            // Corners are stored as top-left, top-right, bottom-right, bottom-left, so adding or
            // subtracting 2 from an index gives the diagonally opposite corner.
            vertexWillRotate[0] = translatedMatrix.Transform(new Point());
            vertexWillRotate[1] = translatedMatrix.Transform(new Point(rect.Width, 0));
            vertexWillRotate[2] = translatedMatrix.Transform(new Point(rect.Width, rect.Height));
            vertexWillRotate[3] = translatedMatrix.Transform(new Point(0, rect.Height));

            int indexOfMinX;
            int indexOfMinY;

            GetMinXAndMinYIndex(vertexWillRotate, out indexOfMinX, out indexOfMinY);

            var indexOppositeMinX = indexOfMinX > 1 ? indexOfMinX - 2 : indexOfMinX + 2;
            var indexOppositeMinY = indexOfMinY > 1 ? indexOfMinY - 2 : indexOfMinY + 2;
            // angle arrives in degrees and is radians from here on, to match the converted
            // AngleBetween results.
            angle = DegreeToRadian(angle);

            // Only the X values of the leftmost corner and its opposite are scaled here; Y is
            // scaled later on the other diagonal.
            vertexWillRotate[indexOfMinX].X *= scaleX;
            vertexWillRotate[indexOppositeMinX].X *= scaleX;

            var diagonal = vertexWillRotate[indexOppositeMinX] - vertexWillRotate[indexOfMinX];
            // delta is the diagonal's angle measured from the rectangle's own x axis, so |cos| and
            // |sin| split the diagonal into width and height. For an unrotated 10×5 rect the
            // diagonal (10,5) has length about 11.18 and delta about 26.57°, which gives width 10
            // and height 5.
            var delta = DegreeToRadian(Vector.AngleBetween(new Vector(1, 0), diagonal)) - angle;
            var cos = Math.Abs(Math.Cos(delta));
            var sin = Math.Abs(Math.Sin(delta));
            // The min-Y corner is rebuilt along widthDirection. Where it shares a height edge (1-2 or
            // 3-0) with the min-X corner, that edge is the height, so the two factors trade places.
            if ((indexOfMinX + indexOfMinY) % 4 == 3)
            {
                var swap = cos;
                cos = sin;
                sin = swap;
            }
            var width = diagonal.Length * cos;
            var height = diagonal.Length * sin;

            var direction = diagonal;
            direction.Normalize();
            // widthDirection is the diagonal turned back by delta and heightDirection lies 90°
            // from it, so the rebuilt corners meet the min-X corner at right angles. In the 10×5
            // example they are (1,0) and (0,1), which rebuild the corners (10,0) and (0,5).
            var widthDirection = new Vector(direction.X * cos + direction.Y * sin, direction.Y * cos - direction.X * sin);
            var heightDirection = new Vector(direction.X * sin - direction.Y * cos, direction.X * cos + direction.Y * sin);

            vertexWillRotate[indexOfMinY] = vertexWillRotate[indexOfMinX] + widthDirection * width;
            vertexWillRotate[indexOppositeMinY] = vertexWillRotate[indexOfMinX] + heightDirection * height;
            vertexWillRotate[indexOfMinY].Y *= scaleY;
            vertexWillRotate[indexOppositeMinY].Y *= scaleY;

            // The second diagonal runs between the two rebuilt corners after their Y scaling, and
            // it gives the final width and height.
            diagonal = vertexWillRotate[indexOppositeMinY] - vertexWillRotate[indexOfMinY];
            delta = DegreeToRadian(Vector.AngleBetween(new Vector(1, 0), diagonal)) - angle;
            cos = Math.Abs(Math.Cos(delta));
            sin = Math.Abs(Math.Sin(delta));
            width = diagonal.Length * cos;
            height = diagonal.Length * sin;

            Point newHotPoint;
            // Gives the min-Y corner's position as a ratio of the unrotated rect: 1 is top-right,
            // 2 bottom-right, 3 bottom-left and anything else top-left.
            switch (indexOfMinY)
            {
                case 1:
                    newHotPoint = new Point(1, 0);
                    break;
                case 2:
                    newHotPoint = new Point(1, 1);
                    break;
                case 3:
                    newHotPoint = new Point(0, 1);
                    break;
                default:
                    newHotPoint = new Point();
                    break;
            }

            // The new rect is pinned to the min-Y corner at its scaled position.
            return ComputeTransformedBounds(matrix, rect, hotPoint, new Size(width, height), newHotPoint, vertexWillRotate[indexOfMinY]);
        }

        /// <summary>
        /// Finds the leftmost and topmost indexes and throws on an empty array. Ties in X keep the
        /// first index (strict &lt;) while ties in Y move to the last (&lt;=), so corners
        /// (0,0),(10,0),(10,5),(0,5) give minX 0 and minY 1.
        /// </summary>
        private static void GetMinXAndMinYIndex(Point[] points, out int minX, out int minY)
        {
            if (points.Length < 1)
                throw new ArgumentException("pt");

            double d = points[0].X;
            double d2 = points[0].Y;
            minX = 0;
            minY = 0;
            for (int i = 1; i < points.Length; i++)
            {
                if (points[i].X < d)
                {
                    d = points[i].X;
                    minX = i;
                }
                if (points[i].Y <= d2)
                {
                    d2 = points[i].Y;
                    minY = i;
                }
            }
        }

        /// <summary>
        /// Converts degrees to radians, so 90 gives π/2.
        /// </summary>
        private static double DegreeToRadian(double angle)
        {
            return angle * Math.PI / 180.0;
        }

        /// <summary>
        /// Gets the item's graphic from the graphics provider in its services and returns its
        /// DisplayName when it is an IComponent, or its ToString otherwise. Throws on null, and the
        /// cast requires a DesignItem.
        /// </summary>
        public static string GetItemDisplayName(object item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            var designItem = (DesignItem)item;
            IGraphic graphic = ServiceContainerExtension.GetGraphicsProvider(designItem.Services).GetGraphic(designItem);
            
            IComponent component = graphic as IComponent;
            
            if (component == null)
            {
                return graphic.ToString();
            }
            
            return component.DisplayName;
        }
    }
}
