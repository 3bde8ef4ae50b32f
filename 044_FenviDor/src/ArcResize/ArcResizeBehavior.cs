/*
 * Lets a designer user drag two handles on an elliptical arc to change its start and end angles.
 * Subclasses supply the bounds and the angle properties; handle 0 maps to StartAngle and handle 1
 * to EndAngle, and any other index throws. A drag must run BeginResize, then any number of
 * ResizeBy calls, then EndResize or CancelResize. BeginResize captures the handle position, angle
 * and bounds that ResizeBy measures from, and opens the placement operation that the ending calls
 * commit or abort.
 */
using ICSharpCode.WpfDesign;
using System;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using ResizeBehaviors;

namespace ArcResize
{
    internal abstract class ArcResizeBehavior : ResizeBehaviorBase
    {
        /// <summary>
        /// Handle position at drag start, relative to the bounds' top-left corner; each ResizeBy
        /// adds the whole drag offset to it rather than accumulating steps.
        /// </summary>
        private Point _initialPoint;
        private int _index;
        /// <summary>
        /// Angle written back by CancelResize so a cancelled drag leaves the arc unchanged.
        /// </summary>
        private double _initialAngle;
        protected abstract Rect GetSourceBounds();
        protected abstract double StartAngle { get; set; }
        protected abstract double EndAngle { get; set; }
        private PlacementOperation _planPosition;
        private Rect _rect;
        private readonly DesignItem _designItem;

        protected ArcResizeBehavior(DesignItem designItem)
        {
            _designItem = designItem;
        }

        public sealed override int PriorityBonus
        {
            get { return 2; }
        }

        public DesignItem GetDesignItem()
        {
            return _designItem;
        }

        public sealed override Point GetHandlePoint(int index)
        {
            double angle = GetAngle(index);
            Rect rect = GetSourceBounds();
            double a = rect.Width / 2;
            double b = rect.Height / 2;
            Point point = ComputeArcPoint(a, b, angle);
            // ComputeArcPoint works relative to the ellipse centre, so shifting by the half sizes
            // makes the point relative to the bounds' top-left; e.g. angle 0 in a 100×50 rect
            // gives (50, 0), then (100, 25).
            point.Offset(a, b);
            return point;
        }

        protected sealed override void BeginResize(int index)
        {
            _index = index;
            _initialPoint = GetHandlePoint(_index);
            _initialAngle = GetAngle(_index);
            _rect = GetSourceBounds();
            _planPosition = PlacementOperation.Start(new DesignItem[] { GetDesignItem() }, PlacementType.Resize);
        }

        protected sealed override void ResizeBy(Vector offset)
        {
            Vector screenvector = GetDesignItem().RelativeToAbsolute(offset);
            Point mp = _initialPoint + screenvector;
            // Moves the point back to the ellipse centre so the angle below is measured the same
            // way ComputeArcPoint places it.
            mp.Offset(-_rect.Width / 2, -_rect.Height / 2);
            double angle = Math.Atan(mp.Y / mp.X);
            angle = angle * 180 / Math.PI;

            // Math.Atan only returns -90..90°, so points left of centre get 180 added and negative
            // right-side angles get 360, giving 0..360; e.g. (-10, 10) gives -45+180 = 135 and
            // (10, -10) gives -45+360 = 315.
            if (mp.X < 0)
            {
                angle += 180;
            }
            else if (angle < 0)
            {
                angle += 360;
            }
            SetAngle(_index, NumberConvertExtensions.Round(angle));
        }

        protected sealed override void EndResize()
        {
            if (_planPosition != null)
                _planPosition.Commit();
            _planPosition = null;
        }

        protected sealed override void CancelResize()
        {
            if (_planPosition != null)
                _planPosition.Abort();
            _planPosition = null;

            // Aborting first and then writing the captured angle back leaves the shape showing its
            // pre-drag angle.
            SetAngle(_index, _initialAngle);
        }

        private void SetAngle(int index, double angle)
        {
            switch (index)
            {
                case 0:
                    StartAngle = angle;
                    break;
                case 1:
                    EndAngle = angle;
                    break;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        private double GetAngle(int index)
        {
            switch (index)
            {
                case 0:
                    return StartAngle;
                case 1:
                    return EndAngle;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }
        /// <summary>
        /// 指定角の点を算出して返す
        /// </summary>
        /// <remarks>
        /// 楕円（(x/a)^2+(y/b)^2=1）のパラメトリック方程式を使用する。
        /// (x/a)^2+(y/b)^2=1
        /// (cosθ)^2+(sinθ)^2=1
        /// (tanθ)^2+1=1/(cosθ)^2
        /// tanθ=b/a
        /// b^2/a^2+1=1/(cosθ)^2
        /// (cosθ)^2=a^2/(b^2+a^2)
        /// cosθ=a/√(b^2+a^2)
        /// (sinθ)^2 =1-(cosθ)^2  =b^2/(b^2+a^2)
        /// sinθ=b/√(b^2+a^2)
        /// XY座標
        /// Y軸は、上が-になっているので注意
        /// 原点から見た、X軸正からの座標
        /// 角度がθのとき
        /// 0～90°："( +"x,"+"y )
        /// 90～180°："( "-"x,"+"y )
        /// 180～270°："( "-"x,"-"y )
        /// 270～360°："( +"x,"-"y )
        /// </remarks>
        internal static Point ComputeArcPoint(double a, double b, double angle)
        {
            // Only angles of 360 or more are wrapped, e.g. 450 becomes 90; negative angles pass
            // through unchanged.
            if (angle >= 360)
            {
                angle = angle % 360;
            }

            // The tangent is undefined at 90 and 270, so those angles return (0, b) and (0, -b)
            // directly before Math.Tan is used.
            Point result = new Point();

            //tanθ=b/a (tanは、180°の間隔で値が同じになる。tan90°、tan270°なし)
            if (DoubleUtil.AreClose(angle, 90))
            {
                result.Y = b;
                return result;
            }
            if (DoubleUtil.AreClose(angle, 270))
            {
                result.Y = -b;
                return result;
            }

            double tan = Math.Tan(angle * Math.PI / 180);
            double a2 = a * a;
            double b2 = b * b;
            // Solves y = x·tanθ together with the ellipse equation for |x|, so the result is where
            // the ray at this angle meets the ellipse, the same angle ResizeBy recovers with Atan;
            // e.g. a=2, b=1 at 45° gives x = y = √0.8 ≈ 0.894.
            result.X = Math.Sqrt(a2 * b2 / (b2 + tan * tan * a2));
            // Between 90 and 270 the point lies left of centre while the square root is never
            // negative, so x is negated; y then takes its sign from x·tan.
            if (angle < 270 && angle > 90)
            {
                result.X = -result.X;
            }
            result.Y = result.X * tan;
            return result;
        }
    }

}
