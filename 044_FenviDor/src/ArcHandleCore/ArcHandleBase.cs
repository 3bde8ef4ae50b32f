/*
 * Lets a user drag a handle around an ellipse's outline to change the start or end angle of its
 * arc. SetStartPoint opens a resize placement operation and records the handle's index, position,
 * angle and bounds. Each ApplyMove turns the moved handle position into an angle and writes it
 * through the abstract StartAngle or EndAngle. OnCommit commits the placement operation, while
 * OnAbort aborts it and restores the recorded angle. Subclasses supply the bounds and the angle
 * storage, and GetPoint places handles on the ellipse from those values.
 */
using System;
using System.Windows;
using DragOperations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace ArcHandleCore
{
    internal abstract class ArcHandleBase : DragOperation
    {
        abstract protected Rect GetBounds();

        private int _index;

        /// <summary>
        /// Holds the PlacementOperation between SetStartPoint and OnCommit or OnAbort, and is null
        /// outside a drag.
        /// </summary>
        private object _operation;

        /// <summary>
        /// These values are captured once per drag so that every ApplyMove works from the drag's
        /// start and OnAbort can restore the original angle.
        /// </summary>
        private Point _startPoint;

        private double _originalAngle;
        private Rect _bounds;

        private readonly object _designItem;

        protected ArcHandleBase(DesignItem designItem)
        {
            _designItem = designItem;
        }

        abstract protected double StartAngle { get; set; }

        abstract protected double EndAngle { get; set; }

        /// <summary>
        /// Returns a fixed 2, while GetAngle and SetAngle accept only index 0 (start angle) and 1
        /// (end angle).
        /// </summary>
        public sealed override int GetIndex()
        {
            return 2;
        }

        public DesignItem GetDesignItem()
        {
            return (DesignItem)_designItem;
        }

        /// <summary>
        /// Gives the handle position relative to the top-left of the bounds: the ellipse point is
        /// found around the centre, then shifted by the radii.
        /// </summary>
        public sealed override Point GetPoint(int index)
        {
            double angle = GetAngle(index);
            Rect bounds = GetAdornedBounds(this);
            double radiusX = bounds.Width / 2;
            double radiusY = bounds.Height / 2;
            Point point = GetEllipsePoint(radiusX, radiusY, angle);
            point.Offset(radiusX, radiusY);
            return point;
        }

        protected sealed override void SetStartPoint(int index)
        {
            _index = index;
            // The start point comes from GetPoint, so it is in the same bounds-relative space that
            // ApplyMove assumes.
            _startPoint = GetHandlePointOf(this, _index);
            _originalAngle = GetAngle(_index);
            _bounds = GetAdornedBounds(this);
            _operation = PlacementOperation.Start(new DesignItem[] { GetDesignItem() }, PlacementType.Resize);
        }

        /// <summary>
        /// The delta first goes through RotateVector for the design item, then moves the handle
        /// point from where the drag began.
        /// </summary>
        protected sealed override void ApplyMove(Vector delta)
        {
            Vector snappedDelta = GetSnappedDelta(GetDesignItem(), delta);
            Point point = OffsetPoint(_startPoint, snappedDelta);
            // Shifting by half the recorded bounds makes the point relative to the ellipse centre,
            // which the angle maths needs.
            point.Offset(-_bounds.Width / 2, -_bounds.Height / 2);
            double angle = 0;
            // Atan only covers -90 to 90 degrees, so points left of the centre get 180 added; a
            // point straight above or below gives an infinite ratio and lands on 90 or -90.
            if (point.X >= 0)
            {
                angle = ArcTangent(point.Y / point.X);
                angle = angle * 180 / Math.PI;
            }
            else
            {
                angle = ArcTangent(point.Y / point.X);
                angle = angle * 180 / Math.PI;
                angle += 180;
            }

            // Wraps into 0 to 360, e.g. the centre-relative point (1, -1) gives atan(-1) = -45,
            // stored as 315.
            if (angle < 0)
                angle += 360;

            SetAngle(_index, RoundAngle(angle));
        }

        protected sealed override void OnCommit()
        {
            if (_operation != null)
                CommitPlacementOperation(_operation);
            _operation = null;
        }

        protected sealed override void OnAbort()
        {
            if (_operation != null)
            {
                AbortPlacementOperation(_operation);
                _operation = null;
            }

            // Restores the angle recorded in SetStartPoint, so the arc returns to where the drag
            // began.
            SetAngle(_index, _originalAngle);
        }

        private void SetAngle(int index, double angle)
        {
            switch (index)
            {
                case 0:
                    SetStartAngle(this, angle);
                    break;
                case 1:
                    SetEndAngle(this, angle);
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
                    return GetStartAngle(this);
                case 1:
                    return GetEndAngle(this);
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// Returns the point on an ellipse centred at the origin in the direction of angle
        /// (degrees); because WPF's Y axis points down, 90 is the bottom of the ellipse.
        /// </summary>
        internal static Point ComputeEllipsePoint(double radiusX, double radiusY, double angle)
        {
            Point point = new Point();

            // Only angles of 360 or more are reduced; negative angles pass through unchanged.
            if (angle >= 360)
                angle %= 360;
            // The tangent grows without bound near 90 and 270, so those directions are set
            // directly with X left at 0.
            if (AreAnglesClose(angle, 90))
            {
                point.Y = radiusY;
            }
            else if (AreAnglesClose(angle, 270))
            {
                point.Y = -radiusY;
            }
            else
            {
                double tangent = TangentOf(angle * Math.PI / 180);
                double radiusXSquared = radiusX * radiusX;
                double radiusYSquared = radiusY * radiusY;
                // Solves x²/a² + y²/b² = 1 with y = x·tan; e.g. radii 2 and 1 at 45 degrees give x
                // = √(4/5) ≈ 0.894, and y is the same.
                point.X = SquareRoot(radiusXSquared * radiusYSquared / (radiusYSquared + tangent * tangent * radiusXSquared));
                // The square root is never negative, so the left half of the ellipse gets its sign
                // here, and y then follows from x times the tangent.
                if (angle > 90 && angle < 270)
                    point.X = -point.X;
                point.Y = point.X * tangent;
            }

            return point;
        }

        /// <summary>
        /// These static helpers cast their object arguments to the needed types, so a wrong type
        /// throws InvalidCastException.
        /// </summary>
        internal static Rect GetAdornedBounds(object handle)
        {
            return ((ArcHandleBase)handle).GetBounds();
        }

        internal static Point GetEllipsePoint(double radiusX, double radiusY, double angle)
        {
            return ComputeEllipsePoint(radiusX, radiusY, angle);
        }

        internal static Point GetHandlePointOf(object operation, int index)
        {
            return ((DragOperation)operation).GetPoint(index);
        }

        internal static Vector GetSnappedDelta(object designItem, Vector delta)
        {
            return DesignItemExtension.RotateVector(designItem, delta);
        }

        internal static Point OffsetPoint(Point point, Vector offset)
        {
            return point + offset;
        }

        internal static double ArcTangent(double value)
        {
            return Math.Atan(value);
        }

        internal static double RoundAngle(double angle)
        {
            return NumberConvertExtensions.Round(angle);
        }

        internal static void CommitPlacementOperation(object operation)
        {
            ((PlacementOperation)operation).Commit();
        }

        internal static void AbortPlacementOperation(object operation)
        {
            ((PlacementOperation)operation).Abort();
        }

        internal static void SetStartAngle(object handle, double angle)
        {
            ((ArcHandleBase)handle).StartAngle = angle;
        }

        internal static void SetEndAngle(object handle, double angle)
        {
            ((ArcHandleBase)handle).EndAngle = angle;
        }

        internal static double GetStartAngle(object handle)
        {
            return ((ArcHandleBase)handle).StartAngle;
        }

        internal static double GetEndAngle(object handle)
        {
            return ((ArcHandleBase)handle).EndAngle;
        }

        internal static bool AreAnglesClose(double first, double second)
        {
            return DoubleUtil.AreClose(first, second);
        }

        internal static double TangentOf(double radians)
        {
            return Math.Tan(radians);
        }

        internal static double SquareRoot(double value)
        {
            return Math.Sqrt(value);
        }
    }
}
