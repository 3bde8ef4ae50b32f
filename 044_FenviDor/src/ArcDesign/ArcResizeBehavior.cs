/*
 * Lets a designer drag handles on an arc shape to change its start angle, end angle or radius
 * scale. GetHandlePoint places each handle in polar coordinates around the centre of the bounds.
 * BeginResize must run first: it records the handle, the mode and the original angle, scale and
 * bounds, and starts a placement operation. ApplyDelta then turns each drag into a point relative
 * to the original centre and passes it to UpdateAngle or UpdateScale. EndResize commits the
 * operation, and CancelResize aborts it and restores the recorded values.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using VO7BOhFv5pp0m8VQFDx;
using vPSUAgFAY7afXSWAMoi;

namespace ArcDesign
{
    internal abstract class ArcResizeBehavior : ArcGeometryBase
    {
        #region declaration variable
        readonly Object designItem;
        ResizeMode resizeMode;

        Int32 handleIndex;

        /// <summary>
        /// Held as Object and cast to PlacementOperation when committed or aborted; null when no
        /// resize is running.
        /// </summary>
        Object placementOperation;

        /// <summary>
        /// Handle position at drag start; ApplyDelta adds each delta to this point rather than to
        /// the previous step's result.
        /// </summary>
        Point startHandlePoint;

        Double originalAngle;

        Int32 originalScale;

        /// <summary>
        /// Its centre serves as the origin for every angle and scale computed during the drag.
        /// </summary>
        Rect originalBounds;
        #endregion

        #region declaration abstract function
        protected abstract Rect GetBounds();
        #endregion

        #region declaration abstract property

        protected abstract Double StartAngle { set; get; }
        protected abstract Double EndAngle { set; get; }
        protected abstract Int32 Scale { set; get; }
        #endregion

        #region declaration override function
        public override Int32 GetHandleCount()
        {
            return 3;
        }

        public override Point GetHandlePoint(Int32 index)
        {
            HandleKind kind = ToHandleKind(index);
            // Scale is a percentage, so 50 becomes 0.5.
            Double scale = 0.01 * Scale;
            Rect bounds = GetBounds();
            Double radiusX = bounds.Width / 2;
            Double radiusY = bounds.Height / 2;
            Double startAngle = StartAngle;
            Double endAngle = EndAngle;
            Double angle = 0;

            switch (kind)
            {
                case HandleKind.StartAngle:
                    // Angle handles sit halfway between the inner and outer radius: with width 200
                    // and Scale 50, radiusX is 100 and the handle is at 100*1.5/2 = 75.
                    radiusX = radiusX * (scale + 1) / 2;
                    radiusY = radiusY * (scale + 1) / 2;
                    angle = startAngle;
                    break;
                case HandleKind.EndAngle:
                    radiusX = radiusX * (scale + 1) / 2;
                    radiusY = radiusY * (scale + 1) / 2;
                    angle = endAngle;
                    break;
                case HandleKind.InnerRadius:
                    radiusX *= scale;
                    radiusY *= scale;
                    // Averaging gives the middle of the arc; when it wraps past zero (start 300,
                    // end 60) the average 180 points the wrong way, so 180 is subtracted to give
                    // 0.
                    angle = (startAngle + endAngle) / 2;
                    if (startAngle > endAngle)
                        angle -= 180;
                    break;
                case HandleKind.OuterRadius:
                    angle = (startAngle + endAngle) / 2;
                    if (startAngle > endAngle)
                        angle -= 180;
                    break;
            }

            Point point = PolarMath.WjMK2yiq9x(radiusX, radiusY, angle);
            // The polar result is relative to the origin, so it is moved to the centre of the
            // bounds.
            point.Offset(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            return point;
        }

        protected override void BeginResize(Int32 index)
        {
            handleIndex = index;
            HandleKind kind = ToHandleKind(index);
            if (kind == HandleKind.StartAngle || kind == HandleKind.EndAngle)
            {
                resizeMode = ResizeMode.Angle;
                // Only angle handles record an original angle, because GetAngle throws for the
                // radius kinds.
                originalAngle = GetAngle(handleIndex);
            }
            else
            {
                resizeMode = ResizeMode.Rect;
            }

            startHandlePoint = GetHandlePoint(handleIndex);
            originalScale = Scale;
            originalBounds = GetBounds();
            placementOperation = PlacementOperation.Start(new DesignItem[] { (DesignItem)designItem }, PlacementType.Resize);
        }

        protected override void ApplyDelta(Vector delta)
        {
            // The screen delta is converted by the design item's extension before it is added to
            // the start point.
            Vector designDelta = FenviDor.GraphicsDesigner.DesignItemExtension.EWvCdDq2o(designItem, delta);
            Point point = startHandlePoint + designDelta;
            // Shifting by the original centre makes the point relative to the same origin that
            // GetHandlePoint used.
            point.Offset(-originalBounds.Left - originalBounds.Width / 2, -originalBounds.Top - originalBounds.Height / 2);

            if (resizeMode == ResizeMode.Angle)
                UpdateAngle(point);
            else
                UpdateScale(point);
        }

        protected override void EndResize()
        {
            if (placementOperation != null)
            {
                ((PlacementOperation)placementOperation).Commit();
                placementOperation = null;
            }
        }

        protected override void CancelResize()
        {
            if (placementOperation != null)
            {
                ((PlacementOperation)placementOperation).Abort();
                placementOperation = null;
            }

            // The angle is restored only in angle mode, since originalAngle is not set in rect
            // mode; Scale is restored in both modes.
            if (resizeMode == ResizeMode.Angle)
                SetAngle(handleIndex, originalAngle);
            Scale = originalScale;
        }
        #endregion

        #region declaration function
        void UpdateAngle(Point point)
        {
            // Atan gives -90 to 90 degrees; adding 180 for negative X, or 360 for a negative angle
            // on the right, maps the result into 0 to 360. For example, (-1,-1) gives 45 + 180 =
            // 225.
            Double angle = Math.Atan(point.Y / point.X) * 180 / Math.PI;
            if (point.X < 0)
                angle += 180;
            else if (angle < 0)
                angle += 360;

            SetAngle(handleIndex, Torvoto.Presentation.NumberConvertExtensions.Round(angle));
        }

        void UpdateScale(Point point)
        {
            Double radiusX = originalBounds.Width / 2;
            radiusX *= radiusX;
            Double radiusY = originalBounds.Height / 2;
            radiusY *= radiusY;
            // Normalised elliptical distance times 100, so a point on the outer edge gives 100:
            // with width 200, height 100 and point (50,0), sqrt(2500/10000) is 0.5, giving 50.
            Int32 scale = (Int32)(Math.Sqrt(point.X * point.X / radiusX + point.Y * point.Y / radiusY) * 100);

            HandleKind kind = ToHandleKind(handleIndex);
            if (kind == HandleKind.InnerRadius)
            {
                // Values of 100 or more are ignored, which keeps the inner radius inside the outer
                // one.
                if (scale <= 99)
                    Scale = scale;
            }
            else if (kind == HandleKind.OuterRadius)
            {
                // Dragging the outer handle outward shrinks the inner ratio instead of changing
                // the bounds: originalScale 50 dragged to 125 sets Scale to 50*100/125 = 40.
                if (scale > originalScale + 1)
                    Scale = originalScale * 100 / scale;
            }
        }

        Double GetAngle(Int32 index)
        {
            HandleKind kind = ToHandleKind(index);
            if (kind == HandleKind.StartAngle)
                return StartAngle;
            if (kind == HandleKind.EndAngle)
                return EndAngle;
            throw new IndexOutOfRangeException("index");
        }

        void SetAngle(Int32 index, Double angle)
        {
            HandleKind kind = ToHandleKind(index);
            if (kind == HandleKind.StartAngle)
            {
                StartAngle = angle;
                return;
            }
            if (kind == HandleKind.EndAngle)
            {
                EndAngle = angle;
                return;
            }
            throw new IndexOutOfRangeException("index");
        }
        #endregion

        #region definition enum type
        /// <summary>
        /// Maps handle indices 0 to 3 onto the four kinds; any other index throws.
        /// </summary>
        static HandleKind ToHandleKind(Int32 index)
        {
            switch (index)
            {
                case 0:
                    return HandleKind.StartAngle;
                case 1:
                    return HandleKind.EndAngle;
                case 2:
                    return HandleKind.InnerRadius;
                case 3:
                    return HandleKind.OuterRadius;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        enum HandleKind : Int32
        {
            StartAngle,
            EndAngle,
            InnerRadius,
            OuterRadius,
        }

        enum ResizeMode : Int32
        {
            Angle,
            Rect,
        }
        #endregion
    }
}
