/*
 * Computes rotation pivots, thumb offsets and transform matrices for design-surface graphics,
 * reading the rotate-position and angle attached values through ShapeRotate and draw parameters
 * through PropertiesParser and FGLMatrix. Several methods call CalculateThumbLocation and shift
 * their pivot or matrix by its result, so the rect, transform and matrix they return share one
 * coordinate space. CalculateRotatedBounds turns a transformed rectangle into an axis-aligned rect
 * with scaling applied, then passes it to ComputeArrangedRect. The class holds no state.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using ICSharpCode.WpfDesign;

namespace MatrixHelpers
{
	/// <summary>
	/// 提供图形旋转与变换相关的计算方法.
	/// </summary>
	internal static class RotationHelper
	{
		/// <summary>
		/// *旋转/缩放*中心点的相对位置.
		/// </summary>
		public static Point GetRotatePositionRatio(object obj)
		{
			// Maps the attached rotate position to a pivot as a fraction of width and height,
			// where (0,0) is top-left and (1,1) is bottom-right.
			switch (ShapeRotate.GetRotatePosition((DependencyObject)obj)) {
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
			}
			// Any value not matched above falls back to the top-left corner.
			return new Point(0, 0);
		}

		/// <summary>
		/// *旋转/缩放*的中心点.
		/// </summary>
		public static Point GetRotatePointInSize(object obj, Size finalSize)
		{
			// Gives the same pivot as GetRotatePositionRatio but in pixels; for example,
			// CenterBottom in a 200x100 size gives (100,100).
			switch (ShapeRotate.GetRotatePosition((DependencyObject)obj)) {
				case RotatePositionType.Center:
					return new Point(finalSize.Width / 2, finalSize.Height / 2);

				case RotatePositionType.CenterBottom:
					return new Point(finalSize.Width / 2, finalSize.Height);

				case RotatePositionType.CenterTop:
					return new Point(finalSize.Width / 2, 0);

				case RotatePositionType.LeftBottom:
					return new Point(0, finalSize.Height);

				case RotatePositionType.LeftCenter:
					return new Point(0, finalSize.Height / 2);

				case RotatePositionType.LeftTop:
					return new Point(0, 0);

				case RotatePositionType.RightBottom:
					return new Point(finalSize.Width, finalSize.Height);

				case RotatePositionType.RightCenter:
					return new Point(finalSize.Width, finalSize.Height / 2);

				case RotatePositionType.RightTop:
					return new Point(finalSize.Width, 0);
			}
			return new Point(0, 0);
		}

		/// <summary>
		/// 计算两个控件 <see langword="Thumb"/> 非重合锚点之间的差距.
		/// </summary>
		/// <param name="size">整个 <see langword="Viewbox"/> 的绘制区域.</param>
		/// <param name="width"><see langword="Viewbox"/> 左上角锚点到右上角锚点的宽度.</param>
		/// <param name="height"><see langword="Viewbox"/> 左上角锚点到右下角锚点的高度.</param>
		/// <param name="widthDivide">左上和右下锚点中存在的，圆圈 <see langword="Thumb"/> 控件宽度的一半.</param>
		/// <param name="heighDivide">左上和右下锚点中存在的，圆圈 <see langword="Thumb"/> 控件高度的一半.</param>
		/// <param name="horizontal"><see langword="Viewbox"/> 在水平方向的排列方式.</param>
		/// <param name="vertical"><see langword="Viewbox"/> 在垂直方向的排列方式.</param>
		public static Point CalculateThumbLocation(Size size, double width, double height, double widthDivide, double heighDivide, HorizontalAlignment horizontal, VerticalAlignment vertical)
		{
			Point pt = new Point();

			// Both divisors are checked before use, so a zero never reaches the divisions below.
			if (widthDivide == 0) throw new ArgumentException("thumbWidthDivide can not be Zero.");
			if (heighDivide == 0) throw new ArgumentException("thumbHeighDivide can not be Zero.");

			// With size.Width 100, width 20 and widthDivide 2: Left gives -10, Center gives 40 and
			// Right gives 100 - 10 = 90; Stretch matches no case and leaves X at 0.
			switch (horizontal) {
				case HorizontalAlignment.Left:
					pt.X -= width / widthDivide;
					break;

				case HorizontalAlignment.Center:
					pt.X += (size.Width - width) / widthDivide;
					break;

				case HorizontalAlignment.Right:
					pt.X += size.Width - width / widthDivide;
					break;
			}

			// Same scheme as the horizontal pass, with Top subtracting and Bottom adding from
			// size.Height; Stretch leaves Y at 0.
			switch (vertical) {
				case VerticalAlignment.Center:
					pt.Y += (size.Height - height) / heighDivide;
					break;

				case VerticalAlignment.Top:
					pt.Y -= height / heighDivide;
					break;

				case VerticalAlignment.Bottom:
					pt.Y += size.Height - height / heighDivide;
					break;
			}
			return pt;
		}

		/// <summary>
		/// 获取矩形的大小.
		/// </summary>
		/// <param name="size">整个 <see langword="Viewbox"/> 的绘制区域.</param>
		/// <param name="width"><see langword="Viewbox"/> 左上角锚点到右上角锚点的宽度.</param>
		/// <param name="height"><see langword="Viewbox"/> 左上角锚点到右下角锚点的高度.</param>
		/// <param name="widthDivide">左上和右下锚点中存在的，圆圈 <see langword="Thumb"/> 控件宽度的一半.</param>
		/// <param name="heighDivide">左上和右下锚点中存在的，圆圈 <see langword="Thumb"/> 控件高度的一半.</param>
		/// <param name="horizontal"><see langword="Viewbox"/> 在水平方向的排列方式.</param>
		/// <param name="vertical"><see langword="Viewbox"/> 在垂直方向的排列方式.</param>
		public static Rect CalculateArrangeRect(Size size, double width, double height, double widthDivide, double heighDivide, HorizontalAlignment horizontal, VerticalAlignment vertical)
		{
			Rect rect = new Rect(0, 0, width, height);
			// The rect keeps the given width and height, and only its origin moves to the thumb
			// offset.
			Point shift = CalculateThumbLocation(size, width, height, widthDivide, heighDivide, horizontal, vertical);

			rect.X = 0 + shift.X;
			rect.Y = 0 + shift.Y;
			return rect;
		}

		/// <summary>
		/// 获取一个 <see cref="System.Windows.Media.Transform"/> 结果.
		/// </summary>
		public static Transform CreateRotateTransform(object item, Size finalSize, double width, double height, double widthDivide, double heighDivide, HorizontalAlignment horizontal, VerticalAlignment vertical)
		{
			double angle = ShapeRotate.GetAngle((DependencyObject)item);
			// The pivot is taken in finalSize pixels, then the thumb offset is subtracted so that
			// it is expressed relative to the shifted origin.
			Point rot = RotationHelper.GetRotatePointInSize(item, finalSize);
			Point adjustRot = new Point(rot.X, rot.Y);
			Point shift = CalculateThumbLocation(finalSize, width, height, widthDivide, heighDivide, horizontal, vertical);
			adjustRot.X -= shift.X;
			adjustRot.Y -= shift.Y;

			return new RotateTransform(angle, adjustRot.X, adjustRot.Y);
		}

		/// <summary>
		/// 获取应用于当前 <see cref="IGraphic"/> 的变量.
		/// </summary>
		public static Matrix CreateDrawMatrix(object obj, Size finalSize, double width, double height, double widthDivide, double heighDivide, HorizontalAlignment horizontal, VerticalAlignment vertical)
		{
			DrawPrm graphic = PropertiesParser.ParseForMatrix((UIElement)obj);
			Matrix renderTransform;

			TRect renderPosition = TRect.ConvertFrom(new Rect(0, 0, finalSize.Width, finalSize.Height));
			// The base matrix comes from the parsed draw parameters over a rect at the origin with
			// the full finalSize.
			renderTransform = FGLMatrix.FGLGetMatrix(renderPosition, graphic);

			Point shift = CalculateThumbLocation(finalSize, width, height, widthDivide, heighDivide, horizontal, vertical);
			// Prepending +shift and appending -shift moves a point by shift, applies the base
			// matrix, then moves it back, so the transform acts around the thumb offset and not
			// around (0,0).
			renderTransform.TranslatePrepend(shift.X, shift.Y);
			renderTransform.Translate(-shift.X, -shift.Y);

			return renderTransform;
		}

		/// <summary>
		/// 获取应用于当前 <see cref="IGraphic"/> 的变量.
		/// </summary>
		public static Matrix GetElementMatrix(object designItem)
		{
			if (designItem == null) {
				throw new ArgumentNullException("designItem");
			}
			// The argument is cast to DesignItem, so any other non-null type raises an invalid
			// cast; a view that is not GraphicsBase gets the identity matrix.
			var graphicsBase = ((DesignItem)designItem).View as FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicsBase;
			if (graphicsBase == null) {
				return Matrix.Identity;
			}
			// The matrix is sized from the element's own Width and Height, whereas GetRenderMatrix
			// takes the size from its caller.
			return CreateSizeMatrix(graphicsBase, graphicsBase.Width, graphicsBase.Height);
		}

		/// <summary>
		/// 获取应用于当前 <see cref="IGraphic"/> 的变量.
		/// </summary>
		public static Matrix GetRenderMatrix(object designItem, double viewWidth, double viewHeight)
		{
			if (designItem == null) {
				throw new ArgumentNullException("designItem");
			}
			var graphicsBase = ((DesignItem)designItem).View as FenviDor.GraphicsDesigner.Presentation.Shapes.GraphicsBase;
			if (graphicsBase == null) {
				return Matrix.Identity;
			}
			return CreateSizeMatrix(graphicsBase, viewWidth, viewHeight);
		}

		/// <summary>
		/// 获取应用于当前 <see cref="IGraphic"/> 的变量.
		/// </summary>
		public static Matrix CreateSizeMatrix(object obj, double viewWidth, double viewHeight)
		{
			// The object must be both a UIElement and a FrameworkElementBase, since its ColorBits
			// feed the parser along with the element.
			DrawPrm graphic = PropertiesParser.Parse((UIElement)obj, ((FrameworkElementBase)obj).ColorBits);
			var dp = TRect.ConvertFrom(new Rect(new Point(0, 0), new Size(viewWidth, viewHeight)));
			return FGLMatrix.FGLGetMatrix(dp, graphic);
		}

		public static Matrix CreateRotationMatrix(Point pt, double angle, double scaleX, double scaleY)
		{
			// The pivot is scaled first; for example, pt (10,5) with scaleX 2 and scaleY 2 rotates
			// around (20,10).
			double x = pt.X * scaleX;
			double y = pt.Y * scaleY;

			Matrix matrix = Matrix.Identity;
			// Translating to the origin, rotating by angle in degrees and translating back makes
			// the rotation turn around the scaled pivot.
			matrix.Translate(-x, -y);
			matrix.Rotate(angle);
			matrix.Translate(x, y);
			return matrix;
		}

		/// <summary>
		/// 将浮动锚点，转换为绝对位置.
		/// </summary>
		/// <param name="matrix">描述变形状态的矩形.</param>
		/// <param name="renderPosition">绘制区域.</param>
		/// <param name="rotateCenter">变换中心.</param>
		/// <param name="controlSize">控件大小.</param>
		/// <param name="scaleCenter">缩放中心.</param>
		/// <param name="dragPoint">拖拽点.</param>
		public static Rect ComputeArrangedRect(
			Matrix matrix,
			Rect renderPosition,
			Point rotateCenter,
			Size controlSize,
			Point scaleCenter,
			Point dragPoint
			)
		{
			// The offset is the pivot fraction times the size difference, so a center pivot with a
			// control 20 wider than the render area gives offsetX 10.
			double offsetX = rotateCenter.X * (controlSize.Width - renderPosition.Width);
			double offsetY = rotateCenter.Y * (controlSize.Height - renderPosition.Height);

			// Matrix is a struct, so these changes affect only this local copy, and the caller's
			// matrix stays unchanged.
			matrix.TranslatePrepend(-offsetX, -offsetY);
			matrix.Translate(offsetX, offsetY);

			// The scale pivot, taken in control-size pixels, is transformed to find where that
			// anchor ends up.
			Point scalePoint = matrix.Transform(new Point(scaleCenter.X * controlSize.Width, scaleCenter.Y * controlSize.Height));
			// The rect is placed so that the transformed anchor lands on dragPoint; for example,
			// dragPoint (50,50) with scalePoint (10,0) gives an origin of (40,50).
			return new Rect(dragPoint.X - scalePoint.X, dragPoint.Y - scalePoint.Y, controlSize.Width, controlSize.Height);
		}

		/// <summary>
		/// 计算旋转并缩放后的绘制区域.
		/// </summary>
		/// <param name="matrix">描述变形状态的矩形.</param>
		/// <param name="renderPosition">绘制区域.</param>
		/// <param name="rotateCenter">变换中心.</param>
		/// <param name="angle">旋转角度.</param>
		/// <param name="scaleX">水平缩放比例.</param>
		/// <param name="scaleY">垂直缩放比例.</param>
		public static Rect CalculateRotatedBounds(
			Matrix matrix,
			Rect renderPosition,
			Point rotateCenter,
			double angle,
			double scaleX,
			double scaleY
			)
		{
			Point[] pt = new Point[4];
			Matrix pMatrix = matrix;
			// The copy gets the render offset appended, so the corners come out in the same
			// coordinates as renderPosition.
			pMatrix.Translate(renderPosition.Left, renderPosition.Top);

			// Corners are indexed clockwise from top-left (0, 1, 2, 3), so index ±2 is always the
			// diagonal corner.
			pt[0] = pMatrix.Transform(new Point());
			pt[1] = pMatrix.Transform(new Point(renderPosition.Width, 0));
			pt[2] = pMatrix.Transform(new Point(renderPosition.Width, renderPosition.Height));
			pt[3] = pMatrix.Transform(new Point(0, renderPosition.Height));

			int minX = 0, minY = 0;
			GetMinXYIndex(pt, ref minX, ref minY);
			// Maps 0↔2 and 1↔3, the corner diagonally opposite the leftmost or topmost one.
			int oppositeX = minX > 1 ? minX - 2 : minX + 2;
			int oppositeY = minY > 1 ? minY - 2 : minY + 2;
			double radian = GetRadians(angle);

			// Only the X values of the leftmost diagonal pair are scaled here; Y scaling is
			// applied later, to the rebuilt topmost pair.
			pt[minX].X *= scaleX;
			pt[oppositeX].X *= scaleX;

			Vector axis = pt[oppositeX] - pt[minX];
			// skew is the diagonal's angle from the X axis minus the rotation in radians, so its
			// cosine and sine split the diagonal length into width and height.
			double skew = GetRadians(Vector.AngleBetween(new Vector(1, 0), axis)) - radian;
			double cosTheta = Math.Abs(Math.Cos(skew));
			double sinTheta = Math.Abs(Math.Sin(skew));
			// The min-Y corner is rebuilt along widthAxis. Where it shares a height edge (1-2 or 3-0)
			// with the min-X corner, that edge is the height, so the two factors trade places.
			if ((minX + minY) % 4 == 3) {
				double swap = cosTheta; cosTheta = sinTheta; sinTheta = swap;
			}
			// The absolute cosine and sine project the diagonal's length onto the unrotated width
			// and height.
			double width = axis.Length * cosTheta;
			double height = axis.Length * sinTheta;

			Vector axis0 = axis;
			axis0.Normalize();
			// Both axes are the normalized diagonal rotated by fixed amounts; their dot product is
			// zero, so they are perpendicular unit vectors.
			var widthAxis = new Vector(axis0.X * cosTheta + axis0.Y * sinTheta, axis0.Y * cosTheta - axis0.X * sinTheta);
			var heightAxis = new Vector(axis0.X * sinTheta - axis0.Y * cosTheta, axis0.X * cosTheta + axis0.Y * sinTheta);

			// The topmost corner and its opposite are rebuilt from the leftmost corner, then only
			// their Y values are scaled.
			pt[minY] = pt[minX] + widthAxis * width;
			pt[oppositeY] = pt[minX] + heightAxis * height;
			pt[minY].Y *= scaleY;
			pt[oppositeY].Y *= scaleY;

			// Width and height are recomputed from the new diagonal, which now carries both
			// scalings, without the swap.
			axis = pt[oppositeY] - pt[minY];
			skew = GetRadians(Vector.AngleBetween(new Vector(1, 0), axis)) - radian;
			cosTheta = Math.Abs(Math.Cos(skew));
			sinTheta = Math.Abs(Math.Sin(skew));
			width = axis.Length * cosTheta;
			height = axis.Length * sinTheta;

			Point scaleCenter;
			// The anchor is the topmost corner's position in the unrotated rect, so that corner
			// can act as the fixed drag point.
			switch (minY) {
				case 1:
					scaleCenter = new Point(1, 0);
					break;

				case 2:
					scaleCenter = new Point(1, 1);
					break;

				case 3:
					scaleCenter = new Point(0, 1);
					break;

				default:
					scaleCenter = new Point();
					break;
			}
			// The original matrix is passed rather than pMatrix, so the render offset is not
			// applied twice.
			return ComputeArrangedRect(matrix, renderPosition, rotateCenter, new Size(width, height), scaleCenter, pt[minY]);
		}

		// To get smallest x and y position from four points array

		static void GetMinXYIndex(IList<Point> pt, ref int x, ref int y)
		{
			if (pt.Count < 1) {
				throw new ArgumentException("pt");
			}
			// Both minima start at point 0, so a single point yields index 0 for each.
			double XData = pt[0].X, YData = pt[0].Y;
			x = 0;
			y = 0;
			for (int i = 1; i < pt.Count; i++) {
				if (pt[i].X < XData) {
					XData = pt[i].X;
					x = i;
				}
				// X uses a strict comparison, so ties keep the earliest index, while Y uses <=, so
				// ties take the latest index.
				if (pt[i].Y <= YData) {
					YData = pt[i].Y;
					y = i;
				}
			}
		}

		private static Double GetRadians(double d)
		{
			// Converts degrees to radians; for example, 90 gives π/2.
			return d * Math.PI / 180;
		}

		public static string DescribeGraphic(object item)
		{
			if (item == null) throw new ArgumentNullException("item");
			var designItem = (DesignItem)item;
			// The graphic is resolved through the design item's own services, so the item must be
			// a DesignItem.
			IGraphicsProvider provider = designItem.Services.GetGraphicsProvider();
			IGraphic gp = provider.GetGraphic(designItem);
			var component = gp as IComponent;
			// A graphic that is also an IComponent is described by its DisplayName; any other
			// graphic falls back to ToString.
			return component != null ? component.DisplayName : gp.ToString();
		}
	}
}
