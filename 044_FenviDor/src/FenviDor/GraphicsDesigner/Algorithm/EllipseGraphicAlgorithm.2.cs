/*
 * Rescales an elliptical-arc graphic when its bounding box is dragged to a new size. The
 * constructor stores the ellipse rectangle, the graphic rectangle, the arc angles, the dragged
 * handle and the parameters, then derives an offset and per-angle helper values. DragTo gets the
 * new graphic rectangle from GraphicAlgorithm, remaps both angles for the per-axis scale with
 * GetAngle, and rebuilds the ellipse rectangle from the scaled semi-axes.
 */
using AlignmentLayout;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Algorithm
{
    /// <summary>
    /// 椭圆弧图元算法
    /// </summary>
    public class EllipseGraphicAlgorithm
    {
        /// <summary>
        /// 弧度值
        /// </summary>
        protected const double r = Math.PI / 180.0d;

        /// <summary>
        /// 椭圆弧边框
        /// </summary>
        public Rect EllipseBound { get; private set; }

        /// <summary>
        /// 图元边框
        /// </summary>
        public Rect GraphicBound { get; private set; }

        /// <summary>
        /// 开始角度
        /// </summary>
        public double StartAngle { get; private set; }

        /// <summary>
        /// 结束角度
        /// </summary>
        public double EndAngle { get; private set; }

        /// <summary>
        /// 拖动位置，确定移动的固定点位置
        /// </summary>
        public PlacementAlignment DragAlignment { get; private set; }

        /// <summary>
        /// 图元参数
        /// </summary>
        public GraphicParam GraphicParam { get; private set; }

        /// <summary>
        /// 图元边框在椭圆矩形中的位置
        /// </summary>
        public Rect GraphicRelativeBound { get; private set; }

        #region 算法辅助变量
        /// <summary>
        /// m and n hold the 90-degree quadrant of the start and end angle, and p the half-turn
        /// index of their sum; the k fields hold tangents, cotangents and their squares, all set by
        /// relativeBoundSetter.
        /// </summary>
        protected int m, n, p; // 转换用
        protected double k1, k2, _k1, _k2;
        protected double k12, k22, _k12, _k22;
        #endregion

        /// <summary>
        /// 构造函数，初始化方法
        /// </summary>
        /// <param name="ellipseBound">椭圆边框</param>
        /// <param name="graphicBound">图元边框</param>
        /// <param name="startAngle">开始角度</param>
        /// <param name="endAngle">结束角度</param>
        /// <param name="dragAlignment">拖动位置，将作为确定缩放后边框的固定点的参考</param>
        /// <param name="param">图元参数</param>
        public EllipseGraphicAlgorithm(Rect ellipseBound, Rect graphicBound, double startAngle,
            double endAngle, PlacementAlignment dragAlignment, GraphicParam param)
        {
            EllipseBound = ellipseBound;
            GraphicBound = graphicBound;

            StartAngle = startAngle;
            EndAngle = endAngle;

            DragAlignment = dragAlignment;

            GraphicParam = param;

            Point p = ellipseBound.TopLeft;
            // The offset is the negated ellipse top-left minus half its size; DragTo scales it by
            // the same per-axis ratios as the size.
            double x = -p.X - ellipseBound.Width / 2; // 椭圆边框中心相对于原点的位置
            double y = -p.Y - ellipseBound.Height / 2; // 需要Y轴转换
            GraphicRelativeBound = new Rect(x, y, graphicBound.Width, graphicBound.Height);
            relativeBoundSetter();
        }

        private void relativeBoundSetter()
        {
            // Start is truncated to whole degrees and brought into [0, 360), and end is pushed
            // past start: start 300, end 30 gives a = 300, b = 390, so m = 3, n = 4, p = 3.
            int a = (int)(StartAngle % 360);
            if (a < 0)
                a += 360;
            int b = (int)EndAngle % 360; // 转为小于360度的值
            if (b <= a)
                b += 360; // 不会出现两个角度相同的情况
            m = a / 90;
            n = b / 90;

            p = (b + a) / 180;
            k1 = Math.Tan(a * r);
            k2 = Math.Tan(b * r);
            // A start of 0 degrees gives a zero tangent, so _k1 and _k12 become infinity in double
            // arithmetic instead of throwing.
            _k1 = 1.0d / k1;
            _k2 = 1.0d / k2;

            k12 = k1 * k1;
            k22 = k2 * k2;
            _k12 = 1.0d / k12;
            _k22 = 1.0d / k22;
        }

        public virtual void DragTo(Size newSize, out Rect ellipseBound, out Rect graphicBound, out double startAngle, out double endAngle)
        {
            graphicBound = GraphicAlgorithm.GetNewBound(GraphicBound, PlacementAlignmentExtensions.GetOppositeAlignmentPoint(DragAlignment), GraphicParam, newSize);

            // Per-axis scale ratios, e.g. 100×50 resized to 200×50 gives xj = 2, yj = 1; a
            // zero-width or zero-height original makes them infinite or NaN.
            var xj = newSize.Width / GraphicBound.Width;
            var yj = newSize.Height / GraphicBound.Height;
            var relativeBound = new Rect(GraphicRelativeBound.Left * xj, GraphicRelativeBound.Top * yj, newSize.Width, newSize.Height);

            // Stretching x by xj and y by yj multiplies a direction's slope by yj/xj, so with xj =
            // 2, yj = 1 a 45-degree angle becomes atan(0.5) ≈ 26.57 degrees.
            startAngle = GetAngle(yj / xj, StartAngle);
            endAngle = GetAngle(yj / xj, EndAngle);

            double a = EllipseBound.Width / 2 * xj;
            double b = EllipseBound.Height / 2 * yj;

            var v = GetAngleVector(a, b, startAngle);
            double x = -a - relativeBound.Left - v.X;
            double y = -b - relativeBound.Top - v.Y;
            ellipseBound = new Rect(x, y, a * 2, b * 2);
        }

        public virtual void EditTo(double newAnlge1, double newEndAngle, out Rect ellipseBound, out Rect graphicBound)
        {
            ellipseBound = default(Rect);
            graphicBound = default(Rect);
        }

        protected Vector GetAngleVector(double a, double b, double angle)
        {
            double k = angle - angle;
            if (Math.Abs(k) < 0.0001)
                return default(Vector);
            double tan = Math.Tan(angle * r);
            double cos = Math.Cos(angle * r);
            double aat = a * a * tan;

            double x = -a * aat * b * Math.Pow((b * b + aat * tan), -1.5) * k * r / cos / cos;
            double y = tan * x;
            return new Vector(x, y);
        }

        protected double GetAngle(double k, double angle)
        {
            angle %= 360.0d;
            if (angle < 0)
                angle += 360.0d;
            // Atan only yields (-90, 90), so the result is moved back into the input's half of the
            // circle: with k = 1, 135 gives -45 + 180 = 135, 300 gives -60 + 360 = 300, and 200
            // gives 20 + 180 = 200.
            double a = Math.Atan(k * Math.Tan(angle * r)) / r;
            if (a < 0)
            {
                if (angle <= 180)
                    a += 180;
                else
                    a += 360;
            }
            else if (angle > 90)
            {
                a += 180;
            }
            return a;
        }
    }
}
