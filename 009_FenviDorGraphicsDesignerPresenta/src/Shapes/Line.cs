/*
 * A two-point line shape whose LineType (Any, Horizontal or Vertical) constrains both the drawn
 * endpoints and the control-point positions. GetLinePoints applies that constraint, and both the
 * bounds calculation and the drawing use its result, so the two always agree. While the line is
 * being drawn, a constrained line is rebuilt from its top-left corner and size. In other modes its
 * second point is snapped onto the first point's axis. EnsureLineType derives the type again from
 * the bounding corners after an edit, and the IsLine queries combine the stored type with those
 * corners.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Functions;
using System.Windows.Media;
using System.Windows;
using System;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 直线控件。
    /// </summary>
    public class Line : PointsGraphicsBase
    {
        /// <summary>
        /// Defaults to Any. It affects arrange as well as render because the type changes the
        /// snapped points and therefore the bounds.
        /// </summary>
        public static readonly DependencyProperty LineTypeProperty = DependencyProperty.Register("LineType",
            typeof(LineType),
            typeof(Line),
            new FrameworkPropertyMetadata(LineType.Any, FrameworkPropertyMetadataOptions.AffectsArrange
                | FrameworkPropertyMetadataOptions.AffectsRender));

        public LineType LineType
        {
            get { return (LineType)GetValue(LineTypeProperty); }
            set { SetValue(LineTypeProperty, value); }
        }

        /// <summary>
        /// Uses the same snapped points that DrawGraphics draws, so a horizontal line's rectangle
        /// has no height from a stray Y offset.
        /// </summary>
        protected override System.Windows.Rect CalculateGraphicDstRect(DrawPrm prm)
        {
            return GetPolygRect.FGLGetPolygRect(GetLinePoints(false), prm);
        }

        protected override void DrawGraphics(DrawPrm prm, DspBuf dspBuf, DrawingContext drawingContext)
        {
            if (PointColStringChanged)
            {
                // The point-string notification goes out only in normal (not editing) mode. The flag stays set
                // until then.
                if (DrawingMode == DrawingMode.Normal)
                {
                    NotifyPropertyChanged(PointCollectionStringProperty.Name);
                    PointColStringChanged = false;
                }
            }
            DrawLine.FGLDrawLine(GetLinePoints(false), prm, dspBuf);
        }

        private Point[] GetLinePoints(bool relativeBound)
        {
            Point[] points = GetPoints(relativeBound);
            if (DrawingMode != DrawingMode.Drawing)
            {
                // Outside Drawing mode, a near-zero height or a Horizontal type copies the first
                // point's Y to the second. For example, (0,0)-(10,0.3) marked Horizontal becomes
                // (0,0)-(10,0). Both checks can apply, which collapses the line to a single point.
                if (Height < Double.Epsilon || LineType == LineType.Horizontal)
                {
                    points[1].Y = points[0].Y;
                }
                if (Width < Double.Epsilon || LineType == LineType.Vertical)
                {
                    points[1].X = points[0].X;
                }
            }
            else
            {
                // In Drawing mode, a constrained line is rebuilt from the top-left corner and
                // size. For example, top-left (5,5) with Width 20 and the Horizontal type gives
                // (5,5)-(25,5). With Any, the points from GetPoints are kept as they are.
                Point topLeft = GetTopLeft();
                if (LineType == LineType.Horizontal)
                {
                    points[0].X = topLeft.X;
                    points[0].Y = topLeft.Y;
                    points[1].X = topLeft.X + Width;
                    points[1].Y = topLeft.Y;
                }
                if (LineType == LineType.Vertical)
                {
                    points[0].X = topLeft.X;
                    points[0].Y = topLeft.Y;
                    points[1].X = topLeft.X;
                    points[1].Y = topLeft.Y + Height;
                }
            }

            return points;
        }

        /// <summary>
        /// 先绘图，再进行修改后进行的修正。
        /// </summary>
        public void EnsureLineType()
        {
            // Vertical is tested first, so a box with both width and height near zero becomes
            // Vertical. The change notification is raised even when the type did not change.
            if (BottomRight.X - TopLeft.X < Double.Epsilon)
                LineType = LineType.Vertical;
            else if (BottomRight.Y - TopLeft.Y < Double.Epsilon)
                LineType = LineType.Horizontal;
            else
                LineType = LineType.Any;
            NotifyPropertyChanged(LineTypeProperty.Name);
        }

        /// <summary>
        /// For Any, the answer comes from the bounding corners rather than from the stored type.
        /// </summary>
        public bool IsLineHorizontal()
        {
            if (LineType == LineType.Horizontal)
                return true;
            if (LineType == LineType.Any)
                return BottomRight.Y - TopLeft.Y < Double.Epsilon;
            return false;
        }

        public bool IsLineVertical()
        {
            if (LineType == LineType.Vertical)
                return true;
            if (LineType == LineType.Any)
                return BottomRight.X - TopLeft.X < Double.Epsilon;
            return false;
        }

        /// <summary>
        /// True only for an Any line whose corners differ by at least epsilon on both axes.
        /// </summary>
        public bool IsLineAnyType()
        {
            if (LineType == LineType.Any)
                if (BottomRight.Y - TopLeft.Y >= Double.Epsilon
                    && BottomRight.X - TopLeft.X >= Double.Epsilon)
                    return true;
            return false;
        }

        /// <summary>
        /// For a constrained line, the control point sits on the centre of the shared axis and is
        /// then made relative to TopLeft. For example, with Vertical points (10,0) and (12,40) and
        /// TopLeft (10,0), index 1 becomes (11,40) and then (1,40).
        /// </summary>
        public override Point GetControlPtPostion(int index)
        {
            if (LineType == LineType.Any)
                return base.GetControlPtPostion(index);

            Point point;
            if (LineType == LineType.Vertical)
            {
                double x = (this[0].X + this[1].X) / 2;
                point = new Point(x, this[index].Y);
            }
            else
            {
                double y = (this[0].Y + this[1].Y) / 2;
                point = new Point(this[index].X, y);
            }
            point.Offset(-TopLeft.X, -TopLeft.Y);
            return point;
        }
    }
}
