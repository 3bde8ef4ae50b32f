/*
 * Computes geometry for rotating design-surface shapes and the thumbs drawn around them, reading
 * each element's rotate position and angle through ShapeRotate. Rotate positions become either
 * unit-square ratios or points within a given size. Thumb offsets, worked out from alignment and
 * divisors, feed the thumb bounds, a RotateTransform centred on the element's rotate point, and a
 * matrix re-expressed in thumb coordinates. Element matrices come from parsed drawing parameters
 * applied to a rect of the requested size. ComputeRotatedBounds transforms the four corners,
 * scales them and rebuilds a rectangle, then passes it to ComputeBoundsAfterTransform for
 * placement.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using ICSharpCode.WpfDesign;

internal static class RotateLayoutHelper
{
  /// <summary>
  /// Maps the element's rotate position onto the unit square, with x across and y down, so (1, 0.5)
  /// is the middle of the right edge. Any unlisted position falls back to the top-left (0, 0). The
  /// element must be a DependencyObject or the cast throws.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Point GetRotateOriginRatio(object element)
  {
    switch (ShapeRotate.GetRotatePosition((DependencyObject)element))
    {
      case RotatePositionType.Center:
        return new Point(0.5, 0.5);
      case RotatePositionType.CenterTop:
        return new Point(0.5, 0);
      case RotatePositionType.CenterBottom:
        return new Point(0.5, 1);
      case RotatePositionType.LeftCenter:
        return new Point(0, 0.5);
      case RotatePositionType.LeftTop:
        return new Point(0, 0);
      case RotatePositionType.LeftBottom:
        return new Point(0, 1);
      case RotatePositionType.RightCenter:
        return new Point(1, 0.5);
      case RotatePositionType.RightTop:
        return new Point(1, 0);
      case RotatePositionType.RightBottom:
        return new Point(1, 1);
      default:
        return new Point(0, 0);
    }
  }

  /// <summary>
  /// Same mapping as GetRotateOriginRatio but scaled to size, so RightCenter on a 100 by 40 size
  /// gives (100, 20). Unlisted positions give (0, 0).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Point GetRotatePointForSize(object element, Size size)
  {
    switch (ShapeRotate.GetRotatePosition((DependencyObject)element))
    {
      case RotatePositionType.Center:
        return new Point(size.Width / 2.0, size.Height / 2.0);
      case RotatePositionType.CenterTop:
        return new Point(size.Width / 2.0, 0.0);
      case RotatePositionType.CenterBottom:
        return new Point(size.Width / 2.0, size.Height);
      case RotatePositionType.LeftCenter:
        return new Point(0.0, size.Height / 2.0);
      case RotatePositionType.LeftTop:
        return new Point(0.0, 0.0);
      case RotatePositionType.LeftBottom:
        return new Point(0.0, size.Height);
      case RotatePositionType.RightCenter:
        return new Point(size.Width, size.Height / 2.0);
      case RotatePositionType.RightTop:
        return new Point(size.Width, 0.0);
      case RotatePositionType.RightBottom:
        return new Point(size.Width, size.Height);
      default:
        return new Point(0.0, 0.0);
    }
  }

  /// <summary>
  /// Both divisors are checked before use, since a zero divisor would turn the offsets into
  /// infinity or NaN. Center places the thumb inside the span. Left and Top pull it out before the
  /// near edge, and Right and Bottom push it past the far edge. Alignments with no case, such as
  /// Stretch, leave that coordinate at 0. With width 100, thumb width 10 and divisor 2, Center
  /// gives 45, Left gives -5 and Right gives 95.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Point ComputeThumbOffset(Size size, double thumbWidth, double thumbHeight, double thumbWidthDivide, double thumbHeightDivide,
    HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
  {
    Point offset = default(Point);
    if (thumbWidthDivide == 0.0)
    {
      throw new ArgumentException("thumbWidthDivide can not be Zero.");
    }
    if (thumbHeightDivide == 0.0)
    {
      throw new ArgumentException("thumbHeighDivide can not be Zero.");
    }
    switch (horizontalAlignment)
    {
      case HorizontalAlignment.Center:
        offset.X += (size.Width - thumbWidth) / thumbWidthDivide;
        break;
      case HorizontalAlignment.Left:
        offset.X -= thumbWidth / thumbWidthDivide;
        break;
      case HorizontalAlignment.Right:
        offset.X += size.Width - thumbWidth / thumbWidthDivide;
        break;
    }
    switch (verticalAlignment)
    {
      case VerticalAlignment.Top:
        offset.Y -= thumbHeight / thumbHeightDivide;
        break;
      case VerticalAlignment.Center:
        offset.Y += (size.Height - thumbHeight) / thumbHeightDivide;
        break;
      case VerticalAlignment.Bottom:
        offset.Y += size.Height - thumbHeight / thumbHeightDivide;
        break;
    }
    return offset;
  }

  /// <summary>
  /// A thumb-sized rect moved by ComputeThumbOffset. With the figures above, Center and Top
  /// alignment and a thumb height of 10 with divisor 2, it is (45, -5, 10, 10).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Rect ComputeThumbBounds(Size size, double thumbWidth, double thumbHeight, double thumbWidthDivide, double thumbHeightDivide,
    HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
  {
    Rect bounds = new Rect(0.0, 0.0, thumbWidth, thumbHeight);
    Point offset = ComputeThumbOffset(size, thumbWidth, thumbHeight, thumbWidthDivide, thumbHeightDivide, horizontalAlignment, verticalAlignment);
    bounds.X += offset.X;
    bounds.Y += offset.Y;
    return bounds;
  }

  /// <summary>
  /// The transform is meant for the thumb, so the element's rotate point is restated in thumb
  /// coordinates by subtracting the thumb offset. For a 100 by 40 Center element and a thumb offset
  /// of (45, -5), the center becomes (5, 25).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Transform CreateRotateTransform(object element, Size size, double thumbWidth, double thumbHeight, double thumbWidthDivide, double thumbHeightDivide,
    HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
  {
    double angle = ShapeRotate.GetAngle((DependencyObject)element);
    Point rotatePoint = GetRotatePointForSize(element, size);
    Point center = new Point(rotatePoint.X, rotatePoint.Y);
    Point offset = ComputeThumbOffset(size, thumbWidth, thumbHeight, thumbWidthDivide, thumbHeightDivide, horizontalAlignment, verticalAlignment);
    center.X -= offset.X;
    center.Y -= offset.Y;
    return new RotateTransform(angle, center.X, center.Y);
  }

  /// <summary>
  /// Prepending the offset and appending its negation conjugates the element matrix. A thumb-local
  /// point is first moved into element coordinates, then transformed, then moved back, so the thumb
  /// follows the element's transform about its own placement.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix BuildRotationMatrix(object element, Size size, double thumbWidth, double thumbHeight, double thumbWidthDivide,
    double thumbHeightDivide, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
  {
    DrawPrm drawPrm = PropertiesParser.ParseForMatrix((UIElement)element);
    Matrix matrix = FGLMatrix.FGLGetMatrix(TRect.ConvertFrom(new Rect(0.0, 0.0, size.Width, size.Height)), drawPrm);
    Point offset = ComputeThumbOffset(size, thumbWidth, thumbHeight, thumbWidthDivide, thumbHeightDivide, horizontalAlignment, verticalAlignment);
    matrix.TranslatePrepend(offset.X, offset.Y);
    matrix.Translate(-offset.X, -offset.Y);
    return matrix;
  }

  /// <summary>
  /// Items whose view is not a GraphicsBase get the identity matrix; otherwise the view's own Width
  /// and Height size the rect.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix GetDesignItemMatrix(object designItem)
  {
    if (designItem == null)
    {
      throw new ArgumentNullException("designItem");
    }
    GraphicsBase graphicsBase = ((DesignItem)designItem).View as GraphicsBase;
    if (graphicsBase != null)
    {
      return GetElementMatrix(graphicsBase, graphicsBase.Width, graphicsBase.Height);
    }
    return Matrix.Identity;
  }

  /// <summary>
  /// Like GetDesignItemMatrix, but the caller's width and height replace the view's size.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix GetScaledItemMatrix(object designItem, double width, double height)
  {
    if (designItem == null)
    {
      throw new ArgumentNullException("designItem");
    }
    GraphicsBase graphicsBase = ((DesignItem)designItem).View as GraphicsBase;
    if (graphicsBase != null)
    {
      return GetElementMatrix(graphicsBase, width, height);
    }
    return Matrix.Identity;
  }

  /// <summary>
  /// The element has to be both a UIElement and a FrameworkElementBase, because its ColorBits goes
  /// to the parser along with it.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix GetElementMatrix(object element, double width, double height)
  {
    DrawPrm drawPrm = PropertiesParser.Parse((UIElement)element, ((FrameworkElementBase)element).ColorBits);
    return FGLMatrix.FGLGetMatrix(
      TRect.ConvertFrom(new Rect(new Point(0.0, 0.0), new Size(width, height))), drawPrm);
  }

  /// <summary>
  /// The origin is a ratio, so it is scaled to the size first. Translating it to zero, rotating by
  /// angle in degrees and translating back keeps that point fixed. For example, origin (0.5, 0.5)
  /// on a 100 by 40 size pivots around (50, 20).
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Matrix CreateRotateAroundMatrix(Point origin, double angle, double width, double height)
  {
    double centerX = origin.X * width;
    double centerY = origin.Y * height;
    Matrix result = Matrix.Identity;
    result.Translate(-centerX, -centerY);
    result.Rotate(angle);
    result.Translate(centerX, centerY);
    return result;
  }

  /// <summary>
  /// The matrix is conjugated by the part of the size change picked out by origin. The anchor ratio
  /// is then transformed at the new size, and the rect is placed so that this transformed point
  /// lands on anchorPosition. If the anchor maps to (30, 10) and anchorPosition is (80, 50), the
  /// result starts at (50, 40) with the given size.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Rect ComputeBoundsAfterTransform(Matrix matrix, Rect bounds, Point origin, Size size, Point anchor, Point anchorPosition)
  {
    double x = origin.X*(size.Width - bounds.Width);
    double y = origin.Y*(size.Height - bounds.Height);
    matrix.TranslatePrepend(-x, -y);
    matrix.Translate(x, y);
    Point point = matrix.Transform(new Point(anchor.X*size.Width, anchor.Y*size.Height));
    double left = anchorPosition.X - point.X;
    double top = anchorPosition.Y - point.Y;
    return new Rect(left, top, size.Width, size.Height);
  }

  [MethodImpl(MethodImplOptions.NoInlining)]
  public static Rect ComputeRotatedBounds(Matrix matrix, Rect bounds, Point origin, double angle, double scaleX, double scaleY)
  {
    // Before transforming, the corners run clockwise from the top-left: 0 top-left, 1 top-right, 2
    // bottom-right, 3 bottom-left. This makes index i and i plus or minus 2 diagonal opposites.
    Point[] corners = new Point[4];
    Matrix placed = matrix;
    placed.Translate(bounds.Left, bounds.Top);
    corners[0] = placed.Transform(new Point());
    corners[1] = placed.Transform(new Point(bounds.Width, 0.0));
    corners[2] = placed.Transform(new Point(bounds.Width, bounds.Height));
    corners[3] = placed.Transform(new Point(0.0, bounds.Height));
    int minXIndex;
    int minYIndex;
    // For an unrotated rect, the ties resolve to leftmost 0 and topmost 1, which makes the
    // opposites 2 and 3, and (0 + 1) % 4 skips the swap below.
    FindMinimumIndices(corners, out minXIndex, out minYIndex);
    int oppositeXIndex = (minXIndex > 1) ? (minXIndex - 2) : (minXIndex + 2);
    int oppositeYIndex = (minYIndex > 1) ? (minYIndex - 2) : (minYIndex + 2);
    angle = DegreesToRadians(angle);
    // Only the leftmost corner and its diagonal opposite get the horizontal scale here. The other
    // two corners are rebuilt from them below, and their vertical scale follows afterwards.
    corners[minXIndex].X *= scaleX;
    corners[oppositeXIndex].X *= scaleX;
    Vector diagonal = corners[oppositeXIndex] - corners[minXIndex];
    // Vector.AngleBetween returns degrees, so it is converted to radians like angle before the
    // difference is passed to Math.Cos and Math.Sin.
    double relativeAngle = DegreesToRadians(Vector.AngleBetween(new Vector(1.0, 0.0), diagonal)) - angle;
    // Absolute values keep width and height non-negative whichever quadrant the diagonal points
    // into.
    double cos = Math.Abs(Math.Cos(relativeAngle));
    double sin = Math.Abs(Math.Sin(relativeAngle));
    // The min-Y corner is rebuilt along widthDirection. Where it shares a height edge (1-2 or 3-0)
    // with the min-X corner, that edge is the height, so the two factors trade places.
    if ((minXIndex + minYIndex)%4 == 3)
    {
      double swap = cos;
      cos = sin;
      sin = swap;
    }
    double width = diagonal.Length*cos;
    double height = diagonal.Length*sin;
    Vector direction = diagonal;
    direction.Normalize();
    // widthDirection turns the diagonal direction back by the relative angle onto the shape's
    // width axis. heightDirection is that vector turned a quarter turn, so the two rebuilt corners
    // sit on perpendicular edges from the leftmost corner.
    Vector widthDirection = new Vector(direction.X*cos + direction.Y*sin,
      direction.Y*cos - direction.X*sin);
    Vector heightDirection = new Vector(direction.X*sin - direction.Y*cos,
      direction.X*cos + direction.Y*sin);
    corners[minYIndex] = corners[minXIndex] + widthDirection*width;
    corners[oppositeYIndex] = corners[minXIndex] + heightDirection*height;
    corners[minYIndex].Y *= scaleY;
    corners[oppositeYIndex].Y *= scaleY;
    // The size is measured again across the other diagonal once the vertical scale is in, and this
    // gives the width and height passed on for placement.
    diagonal = corners[oppositeYIndex] - corners[minYIndex];
    relativeAngle = DegreesToRadians(Vector.AngleBetween(new Vector(1.0, 0.0), diagonal)) - angle;
    cos = Math.Abs(Math.Cos(relativeAngle));
    sin = Math.Abs(Math.Sin(relativeAngle));
    width = diagonal.Length*cos;
    height = diagonal.Length*sin;
    Point anchor = default(Point);
    // Picks the unit-square corner matching the topmost point; for index 0 it stays at (0, 0). For
    // example, index 2 gives (1, 1).
    if (minYIndex == 1)
    {
      anchor = new Point(1.0, 0.0);
    }
    else if (minYIndex == 2)
    {
      anchor = new Point(1.0, 1.0);
    }
    else if (minYIndex == 3)
    {
      anchor = new Point(0.0, 1.0);
    }
    // The rect is placed so that the anchor corner maps onto the topmost scaled corner.
    return ComputeBoundsAfterTransform(matrix, bounds, origin, new Size(width, height), anchor, corners[minYIndex]);
  }

  /// <summary>
  /// X uses a strict less-than, so the first of equally leftmost points wins. Y uses less-or-equal,
  /// so the last of equally topmost points wins. An empty list throws.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static void FindMinimumIndices(IList<Point> points, out int minXIndex, out int minYIndex)
  {
    if (points.Count < 1)
    {
      throw new ArgumentException("pt");
    }
    double minX = points[0].X;
    double minY = points[0].Y;
    minXIndex = 0;
    minYIndex = 0;
    for (int index = 1; index < points.Count; index++)
    {
      if (points[index].X < minX)
      {
        minX = points[index].X;
        minXIndex = index;
      }
      if (points[index].Y <= minY)
      {
        minY = points[index].Y;
        minYIndex = index;
      }
    }
  }

  /// <summary>
  /// Multiplies by pi over 180, so 180 degrees gives pi.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  private static double DegreesToRadians(double degrees)
  {
    return degrees*3.1415926535897931/180.0;
  }

  /// <summary>
  /// The item must be a DesignItem, and the provider found in its services is cast to
  /// IGraphicsProvider. A graphic that implements IComponent reports its DisplayName; any other
  /// graphic falls back to ToString.
  /// </summary>
  [MethodImpl(MethodImplOptions.NoInlining)]
  public static string GetDisplayName(object item)
  {
    if (item == null)
    {
      throw new ArgumentNullException("item");
    }
    object graphicsProvider =
      ServiceContainerExtension.GetGraphicsProvider(((DesignItem) item).Services);
    IGraphic graphic = ((IGraphicsProvider) graphicsProvider).GetGraphic((DesignItem) item);
    IComponent component = graphic as IComponent;
    if (component != null)
    {
      return component.DisplayName;
    }
    return graphic.ToString();
  }
}
