/*
 * Computes where a rotated shape ends up when one of its resize handles is dragged, keeping the
 * point opposite that handle fixed on screen. An instance holds the original bound, the dragged
 * handle and the rotation parameters, and DragTo passes them to the static GetNewBound. The static
 * helpers share the work: GetNewSize turns a drag vector into a new size along the shape's rotated
 * axes, GetRestrictSize applies a height-to-width ratio, GetRotateMatrix builds a rotation about a
 * point, and GetNewBound places the unrotated rect so that the fixed point keeps its absolute
 * position.
 */
using System;
using System.Linq;
using ICSharpCode.WpfDesign;
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows.Media;
using AlignmentLayout;

namespace FenviDor.GraphicsDesigner.Algorithm
{
    /// <summary>
    /// All three properties have private setters, so an instance keeps the bound, handle and
    /// parameters it was built with.
    /// </summary>
    public class GraphicAlgorithm
    {
        Rect _graphicBound;

        public Rect GraphicBound
        {
            get { return _graphicBound; }
            private set { _graphicBound = value; }
        }

        PlacementAlignment _dragAlignment;

        public PlacementAlignment DragAlignment
        {
            get { return _dragAlignment; }
            private set { _dragAlignment = value; }
        }

        GraphicParam _graphicParam;

        public GraphicParam GraphicParam
        {
            get { return _graphicParam; }
            private set { _graphicParam = value; }
        }

	    public GraphicAlgorithm(Rect graphicBound, PlacementAlignment dragAlignment, GraphicParam graphicParam) 
	    {
            GraphicBound = graphicBound;
            DragAlignment = dragAlignment;
            GraphicParam = graphicParam;
	    }

        /// <summary>
        /// 拉伸图形
        /// </summary>
        /// <param name="newSize">新大小</param>
        /// <returns>新边界</returns>
        public Rect DragTo(Size newSize)
        {
            // The fixed point is the alignment opposite the dragged handle, given in coordinates
            // relative to the bound and scaled by its width and height below.
            return GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAlignmentPoint(DragAlignment), GraphicParam, newSize);
        }

        #region 静态工具方法

        /// <summary>
        /// 在拉伸的情景下，根据图形原始Bound、固定点的相对位置、大小做图形旋转的计算
        /// </summary>
        /// <param name="originBound">图形原始的边界</param>
        /// <param name="relativeFixedPt">原始边界范围的相对坐标</param>
        /// <param name="graphicParam">图像参数</param>
        /// <param name="newSize">图形新的大小</param>
        /// <returns>新的边界</returns>
        public static Rect GetNewBound(Rect originBound, Point relativeFixedPt, GraphicParam graphicParam, Size newSize)
        {
            // Scales the relative fixed point into the local coordinates of the original rect.
            Point pt = new Point(relativeFixedPt.X * originBound.Width, relativeFixedPt.Y * originBound.Height);
            Matrix mtx = GetRotateMatrix(originBound.Size, graphicParam);
            // The rotation is applied first and the translation second, so the matrix maps local
            // rect coordinates to absolute ones.
            mtx.Translate(originBound.Left, originBound.Top);
            Point absFixedPt = mtx.Transform(pt);
            return GetNewBound(absFixedPt, relativeFixedPt, graphicParam, newSize);

        }

        /// <summary>
        /// 在拉伸的情景下，根据图形绝对固定点、固定点的相对位置、大小做图形旋转的计算
        /// </summary>
        /// <param name="absFixedPt">固定点</param>
        /// <param name="relativeFixedPt">原始边界范围的相对坐标</param>
        /// <param name="graphicParam">图像参数</param>
        /// <param name="newSize">图形新的大小</param>
        /// <returns>新的边界</returns>
        public static Rect GetNewBound(Point absFixedPt, Point relativeFixedPt, GraphicParam graphicParam, Size newSize)
        {
            // The matrix is built from the new size because the rotation centre is relative and
            // moves as the shape grows.
            Matrix mtx = GetRotateMatrix(newSize, graphicParam);
            Point pt = new Point(relativeFixedPt.X * newSize.Width, relativeFixedPt.Y * newSize.Height);
            Point tmpPt = mtx.Transform(pt);
            // Subtracting the rotated local point leaves exactly the offset that maps the fixed
            // point back onto absFixedPt. With angle 0, a fixed point at relative (1,1) and
            // absolute (10,20), and a new size of 50x30, the result is left -40 and top -10.
            double left = absFixedPt.X - tmpPt.X;
            double top = absFixedPt.Y - tmpPt.Y;
            return new Rect(left, top, newSize.Width, newSize.Height);
        }

        /// <summary>
        /// 根据矩形大小及图形参数，计算旋转变换矩阵
        /// </summary>
        /// <param name="rtSize">矩形大小</param>
        /// <param name="graphicParam">图形参数</param>
        /// <returns>变换矩阵</returns>
        public static Matrix GetRotateMatrix(Size rtSize, GraphicParam graphicParam)
        {
            // RotationPoint is relative to the rect, so it is scaled by the given size.
            Point rotationPt = graphicParam.RotationPoint;
            double rotateX = rotationPt.X * rtSize.Width;
            double rotateY = rotationPt.Y * rtSize.Height;
            return GetRotateMatrix(new Point(rotateX, rotateY), graphicParam.RotationAngle);
        }

        /// <summary>
        /// 获取旋转变换矩阵
        /// </summary>
        /// <param name="rotationPt">旋转中心</param>
        /// <param name="rotationAngle">旋转角度</param>
        /// <returns>旋转矩阵</returns>
        public static Matrix GetRotateMatrix(Point rotationPt, double rotationAngle)
        {
            // WPF Matrix.Translate and Rotate append to the matrix, so this moves the centre to
            // the origin, rotates by the angle in degrees and then moves the centre back.
            Matrix mtx = Matrix.Identity;
            mtx.Translate(-rotationPt.X, -rotationPt.Y);
            mtx.Rotate(rotationAngle);
            mtx.Translate(rotationPt.X, rotationPt.Y);
            return mtx;
        }

        /// <summary>
        /// 获取拖动之后的新的大小
        /// </summary>
        /// <param name="originSize">原始大小</param>
        /// <param name="dragVector">拖动向量</param>
        /// <param name="graphicParam">图形参数</param>
        /// <param name="dragAlignment">拖动对齐方式</param>
        /// <returns></returns>
        public static Size GetNewSize(Size originSize, Vector dragVector, GraphicParam graphicParam, PlacementAlignment dragAlignment)
        {
            double enlargeWidth;
            double enlargeHeight;
            double cos;
            double sin;
            // Converts the angle from degrees to radians for Math.Cos and Math.Sin.
            double radius = graphicParam.RotationAngle * Math.PI / 180;
            cos = Math.Cos(radius);
            sin = Math.Sin(radius);
            // Projects the drag onto the shape's rotated width axis (cos, sin). A left handle
            // grows the shape when dragged the opposite way, hence the negation. At 90 degrees, a
            // drag of (0,10) on a right handle adds 10 to the width.
            if (dragAlignment.Horizontal == HorizontalAlignment.Right)
            {
                enlargeWidth = dragVector.X * cos + dragVector.Y * sin;
            }
            else if (dragAlignment.Horizontal == HorizontalAlignment.Left)
            {
                enlargeWidth = -dragVector.X * cos - dragVector.Y * sin;
            }
            else
            {
                // A centred horizontal alignment is a top or bottom handle, which does not change
                // the width.
                enlargeWidth = 0;
            }
            // Uses the rotated height axis (-sin, cos) in the same way.
            if (dragAlignment.Vertical == VerticalAlignment.Bottom)
            {
                enlargeHeight = dragVector.Y * cos - dragVector.X * sin;
            }
            else if (dragAlignment.Vertical == VerticalAlignment.Top)
            {
                enlargeHeight = -dragVector.Y * cos + dragVector.X * sin;
            }
            else
            {
                enlargeHeight = 0;
            }

            // The clamp keeps both dimensions at 1 or more, even when the drag passes the opposite
            // edge.
            return new Size(Math.Max(1, originSize.Width + enlargeWidth), Math.Max(1, originSize.Height + enlargeHeight));
        }

        /// <summary>
        /// 获取绝对固定点
        /// </summary>
        /// <param name="dragAlignment">拖动对齐方式</param>
        /// <param name="graphicBound">图形边界</param>
        /// <param name="graphicParam">图形参数</param>
        /// <returns></returns>
        public static Point GetAbsFixedPt(PlacementAlignment dragAlignment, Rect graphicBound, GraphicParam graphicParam)
        {
            // Gives the same absolute fixed point that the rect-based GetNewBound computes
            // internally.
            Point relativeFixedPt = PlacementAlignmentExtensions.GetOppositeAlignmentPoint(dragAlignment);
            Point pt = new Point(relativeFixedPt.X * graphicBound.Width, relativeFixedPt.Y * graphicBound.Height);
            Matrix mtx = GetRotateMatrix(graphicBound.Size, graphicParam);
            mtx.Translate(graphicBound.Left, graphicBound.Top);
            return mtx.Transform(pt);
        }

        /// <summary>
        /// 返回限制比例后的大小
        /// </summary>
        /// <param name="newSize">新大小</param>
        /// <param name="dragAlignment">拖动对齐</param>
        /// <param name="restrictScale">限制比例</param>
        /// <returns></returns>
        public static Size GetRestrictSize(Size newSize, PlacementAlignment dragAlignment, double restrictScale)
        {
            // restrictScale is height divided by width. At a corner, the dimension that is too
            // large relative to the other wins: with scale 2, a size of 40x100 has ratio 2.5 and
            // becomes 50x100, while 60x100 becomes 60x120.
            if (PlacementAlignmentExtensions.IsCornerAlignment(dragAlignment))
            {
                if (newSize.Height / newSize.Width > restrictScale)
                {
                    newSize.Width = newSize.Height / restrictScale;
                }
                else
                {
                    newSize.Height = newSize.Width * restrictScale;
                }
            }
            else if (dragAlignment.Horizontal == HorizontalAlignment.Center)
            {
                // A top or bottom handle sets the height, so the width follows it.
                newSize.Width = newSize.Height / restrictScale;
            }
            else if (dragAlignment.Vertical == VerticalAlignment.Center)
            {
                // A left or right handle sets the width, so the height follows it.
                newSize.Height = newSize.Width * restrictScale;
            }

            // Size is a struct, so only this local copy was changed before it is returned.
            return newSize;
        }


        #endregion
    }
}
