/*
 * Lets a user drag the start or end handle of an elliptical arc, turning each drag into a new
 * angle on the arc's bounding ellipse. BeginResize must run first: it saves the handle index, the
 * handle's position, the original angle and the bounds, and opens a resize PlacementOperation for
 * the owner item. Each UpdateAngleFromDrag call then writes the angle straight to the shape.
 * CommitResize or CancelResize ends the operation, and a cancel also restores the saved angle.
 * Subclasses supply the bounds and the angle storage.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using DesignerContracts;

namespace App.Handles.Arc
{
    internal abstract class ArcResizeHandleBase : ObraFenerOperation
    {
        private Point _startPoint;
        private PlacementOperation _operation;
        private Rect _srcRect;
        private int _index;

        /// <summary>
        /// The angle of the previous arc value.
        /// </summary>
        private double _srcAngle;

        private readonly DesignItem _ownerItem;

        protected abstract Rect GetBounds();

        protected abstract double StartAngle { get; set; }

        protected abstract double EndAngle { get; set; }

        public DesignItem OwnerItem
        {
            get { return _ownerItem; }
        }

        public sealed override int GetKind()
        {
            return 2;
        }

        public sealed override Point GetHandlePoint(int index)
        {
            double angle = GetAngle(index);
            var rect = GetBounds();
            // Half the width and height are the ellipse semi-axes; the point is computed about the
            // center and then shifted by them, so it is measured from the bounds' top-left corner.
            double deltaX = rect.Width / 2;
            double deltaY = rect.Height / 2;

            Point point = CalculateArcPoint(deltaX, deltaY, angle);
            point.Offset(deltaX, deltaY);

            return point;
        }

        protected sealed override void BeginResize(int index)
        {
            _index = index;

            _startPoint = GetHandlePoint(_index);

            _srcAngle = GetAngle(_index);

            _srcRect = GetBounds();

            _operation = PlacementOperation.Start(new DesignItem[] { OwnerItem }, PlacementType.Resize);
        }

        protected sealed override void UpdateAngleFromDrag(Vector vector)
        {
            Vector v2 = DesignItemExtension.RotateAndScaleVector(OwnerItem, vector);

            // Undoes the GetHandlePoint shift so the ellipse center is the origin again before the
            // angle is measured.
            Point p2 = _startPoint + v2;
            p2.Offset(-_srcRect.Width / 2, -_srcRect.Height / 2);

            // Atan only yields -90..90, so the quadrant is fixed afterwards to give 0..360. For
            // example, (-1,-1) gives 45 then 225, and (1,-1) gives -45 then 315.
            double d = System.Math.Atan(p2.Y / p2.X);
            d = d * 180 / System.Math.PI;
            if (p2.X < 0)
            {
                d += 180;
            }
            else if (d < 0)
            {
                d += 360;
            }
            SetAngle(_index, NumberConvertExtensions.Round(d));
        }

        protected sealed override void CommitResize()
        {
            if (_operation != null)
            {
                _operation.Commit();
                _operation = null;
            }
        }

        protected sealed override void CancelResize()
        {
            if (_operation != null)
            {
                _operation.Abort();
                _operation = null;
            }

            // Drag updates have already changed the shape, so cancelling has to write back the
            // angle captured in BeginResize.
            SetAngle(_index, _srcAngle);
        }

        /// <summary>
        /// Index 0 is the start angle and 1 the end angle; any other index throws.
        /// </summary>
        private void SetAngle(int index, double value)
        {
            switch (index)
            {
                case 0:
                    StartAngle = value;
                    break;
                case 1:
                    EndAngle = value;
                    break;
                default:
                    throw new System.IndexOutOfRangeException("index");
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
                    throw new System.IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Returns the point at the given polar angle on an ellipse with semi-axes a and b centered
        /// at the origin. It solves y = x·tan together with x²/a² + y²/b² = 1, giving x = √(a²b² /
        /// (b² + a²tan²)). With a=2, b=1 and 45°, x = y ≈ 0.894.
        /// </summary>
        internal static Point CalculateArcPoint(double a, double b, double angle)
        {
            if (angle >= 360)
            {
                angle = angle % 360;
            }

            Point p = default(Point);

            // Tan is undefined at 90 and 270, so these angles go straight to (0, ±b).
            if (DoubleUtil.AreClose(angle, 90))
            {
                p.Y = b;
                return p;
            }

            if (DoubleUtil.AreClose(angle, 270))
            {
                p.Y = -b;
                return p;
            }

            double tan = System.Math.Tan(angle * System.Math.PI / 180.0);
            double aSqr = a * a;
            double bSqr = b * b;
            p.X = System.Math.Sqrt(aSqr * bSqr / (bSqr + tan * tan * aSqr));
            // The square root is never negative, so the left half of the ellipse has to be
            // mirrored by hand.
            if (angle < 270 && angle > 90)
            {
                p.X = -p.X;
            }
            p.Y = p.X * tan;
            return p;
        }
    }
}
