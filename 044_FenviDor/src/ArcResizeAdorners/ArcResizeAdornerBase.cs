/*
 * Lets the user drag two handles on an arc to change its start angle (index 0) and end angle
 * (index 1). Each handle sits on the ellipse inscribed in the bounds from GetBounds. BeginResize
 * must run first: it stores the handle, its position, the angle and the bounds, then opens a
 * resize placement operation. ResizeByDelta turns each drag into an angle around the stored center
 * and writes it back. CommitPlacement ends the operation, while CancelResize aborts it and
 * restores the stored angle.
 */
#pragma warning disable 1591

namespace ArcResizeAdorners
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using global::ICSharpCode.WpfDesign;


    /// <summary>
    /// Base adorner for changing the start and end angles of an arc.
    /// </summary>
    internal abstract class ArcResizeAdornerBase : AdornerBase
    {
        /// <summary>
        /// Handle being dragged, set by BeginResize and read by ResizeByDelta and CancelResize.
        /// </summary>
        private int resizeIndex;
        /// <summary>
        /// Current placement operation, kept as object and cast back by the helpers; null when no
        /// drag is open.
        /// </summary>
        private object placementOperation;
        /// <summary>
        /// Handle position when the drag began, relative to the bounds' top-left; each delta is
        /// applied to this, not to the previous position.
        /// </summary>
        private Point startPoint;
        private double originalAngle;
        /// <summary>
        /// Bounds captured at drag start, so the center used for angle math stays fixed while the
        /// arc changes.
        /// </summary>
        private Rect originalBounds;
        /// <summary>
        /// Returned by GetDesignItem through a cast, so it must hold a DesignItem or null.
        /// </summary>
        private readonly object designItem;

		/// <summary>
		/// Gets the bounds.
		/// </summary>
        [SpecialName]
		protected abstract Rect GetBounds();

        /// <summary>
        /// Gets or sets the start angle.
        /// </summary>
        protected abstract double StartAngle{get;set;}

        /// <summary>
        /// Gets or sets the end angle.
        /// </summary>
        protected abstract double EndAngle{get;set;}

        /// <summary>
        /// Gets the adorner kind.
        /// </summary>
        /// <returns>System.Int32.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public sealed override int GetAdornerKind()
        {
            return 2;
        }


        /// <summary>
        /// Gets the resize design item.
        /// </summary>
        /// <returns>DesignItem.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [SpecialName]
        public DesignItem GetDesignItem()
        {
            return (DesignItem)designItem;
        }

        /// <summary>
        /// Gets the control point.
        /// </summary>
        /// <param name="index">控制点索引,0--开始角度,1--结束角度</param>
        /// <returns>位置</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override Point GetAnglePoint(int index)
        {
            double angle;
			Rect bounds;
			double x;
			double y;
			Point pos;
            
            // Throws IndexOutOfRangeException for any index other than 0 or 1.
            angle = GetAngle(index);

            bounds = GetBoundsOf(this);
            // Half sizes are the ellipse semi-axes; for bounds 200×100 they are 100 and 50.
            x = bounds.Width / 2;
            y = bounds.Height / 2;

            // Yields the point relative to the center; offsetting by the half sizes moves it into
            // bounds coordinates, so angle 0 in 200×100 bounds gives (200, 50).
            pos = GetArcPoint(x, y, angle);
            pos.Offset(x, y);

            return pos;
        }


        /// <summary>
        /// Starts the point change.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void BeginResize(int index)
        {
            resizeIndex = index;
            // Gets this instance's own GetAnglePoint result through the helper.
            startPoint = GetAnglePointOf(this, resizeIndex);
            originalAngle = GetAngle(resizeIndex);
            originalBounds = GetBoundsOf(this);
            placementOperation = PlacementOperation.Start(new DesignItem[] { GetDesignItem() }, PlacementType.Resize);
        }

        /// <summary>
        /// Changings the point.
        /// </summary>
        /// <param name="delta">增量.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void ResizeByDelta(Vector delta)
        {
            Vector converted;
            double angle;
			Point pos;

            // Passes the design item and raw drag vector to DesignItemExtension so the delta is in
            // the item's coordinates.
            converted = ConvertToItemSpace(GetDesignItem(), delta);
            pos = OffsetPoint(startPoint, converted);
            // Makes the position relative to the center of the original bounds.
            pos.Offset(-originalBounds.Width / 2, -originalBounds.Height / 2);
            // Atan only returns -90..90°, so the left half and negatives are fixed below. With pos
            // (-1,-1), atan(1) is 45°, plus 180 gives 225°. With (1,-1), -45° plus 360 gives 315°.
            // With X exactly 0 and Y positive, Y/X is +∞ and atan gives 90°.
            angle = ArcTangent(pos.Y / pos.X);
            angle = angle * 180 / Math.PI;
            if (pos.X < 0)
                angle += 180;
            if (angle < 0)
                angle += 360;

            // The angle is rounded by NumberConvertExtensions.Round before being stored.
            SetAngle(resizeIndex, RoundAngle(angle));
        }

        /// <summary>
        /// Points the committed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void CommitPlacement()
        {
            // The null check and the clearing afterwards make a second call do nothing.
            if (placementOperation != null)
                CommitPlacementOperation(placementOperation);
            
            placementOperation = null;
        }

        /// <summary>
        /// Points the change aborted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void CancelResize()
        {
            if (placementOperation != null)
            {
                AbortPlacementOperation(placementOperation);
                placementOperation = null;
            }

            // Puts back the angle captured in BeginResize for the handle that was dragged.
            SetAngle(resizeIndex, originalAngle);
        }

        /// <summary>
        /// 设置角度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAngle(int index, double angle)
        {
            // Routes through the static helpers to the abstract StartAngle or EndAngle setter.
            if (index == 0)
                SetStartAngle(this, angle);
            else if (index == 1)
                SetEndAngle(this, angle);
            else
                throw new IndexOutOfRangeException("index");
        }

        
        /// <summary>
        /// 获取角度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetAngle(int index)
        {
            // Same index rule as SetAngle: 0 is start, 1 is end, anything else throws.
            switch (index)
            {
                case 0:
                    return GetStartAngleOf(this);
                case 1:
                    return GetEndAngleOf(this);
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        /// <summary>
        /// 获取角度对应的点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point ComputeArcPoint(double width, double height, double angle)
        {
            // Returns the point, relative to the center, where a ray at angle degrees meets the
            // ellipse with semi-axes width and height. Substituting y = x·tan into x²/w² + y²/h² =
            // 1 gives x = wh/√(h² + tan²·w²). For w=2, h=1 and 45°, x = √0.8 ≈ 0.894 and y ≈
            // 0.894. Only angles of 360 or more are reduced; 360 becomes 0.
            double tan;
            double widthSquare;
            double heightSquare;

            //将大于360度的角度转换到0 ~ 360度范围内
            if (angle >= 360)
                angle = angle % 360;

            //存储转换出来的点
            Point p = new Point();

            //90度
            if (AreAnglesClose(angle, 90))
            {
                // The tangent is unbounded at 90° and 270°, so these return points on the vertical
                // axis directly. Positive Y is below the center in WPF's downward y axis.
                p.Y = height;
                return p;
            }

            //270度
            if (AreAnglesClose(angle, 270))
            {
                p.Y = -height;
                return p;
            }

            tan = Tangent(angle * Math.PI / 180);
            widthSquare = width * width;
            heightSquare = height * height;
            // The square root is never negative, so the sign for the left half is applied below.
            p.X = SquareRoot(widthSquare * heightSquare / (heightSquare + tan * tan * widthSquare));

            //90度<angle<270度
            if (angle < 270 && angle > 90)
                p.X = -p.X;

            // For 135° in the example above, x is -0.894 and tan is -1, giving y = 0.894.
            p.Y = p.X * tan;

            return p;
        }

    	/// <summary>
    	/// The static forwarders below cast their object argument to the adorner or operation type,
    	/// so any other type throws InvalidCastException.
    	/// </summary>
    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Rect GetBoundsOf(Object a)
    	{
    		return ((ArcResizeAdornerBase)a).GetBounds();
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point GetArcPoint(Double a, Double b, Double d)
    	{
    		return ArcResizeAdornerBase.ComputeArcPoint(a, b, d);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point GetAnglePointOf(Object a, Int32 b)
    	{
    		return ((AdornerBase)a).GetAnglePoint(b);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Vector ConvertToItemSpace(Object a, Vector b)
    	{
    		// Delegates the conversion to DesignItemExtension with the item and vector unchanged.
    		return FenviDor.GraphicsDesigner.DesignItemExtension.a2SAMfi50(a, b);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point OffsetPoint(Point a, Vector b)
    	{
    		// Point plus Vector yields the point translated by the vector.
    		return a + b;
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double ArcTangent(Double a)
    	{
    		return Math.Atan(a);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double RoundAngle(Double a)
    	{
    		// Rounding is delegated to NumberConvertExtensions.
    		return Torvoto.Presentation.NumberConvertExtensions.Round(a);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CommitPlacementOperation(Object a)
    	{
    		((PlacementOperation)a).Commit();
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void AbortPlacementOperation(Object a)
    	{
    		((PlacementOperation)a).Abort();
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetStartAngle(Object a, Double b)
    	{
    		((ArcResizeAdornerBase)a).StartAngle = b;
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetEndAngle(Object a, Double b)
    	{
    		((ArcResizeAdornerBase)a).EndAngle = b;
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double GetStartAngleOf(Object a)
    	{
    		return ((ArcResizeAdornerBase)a).StartAngle;
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double GetEndAngleOf(Object a)
    	{
    		return ((ArcResizeAdornerBase)a).EndAngle;
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Boolean AreAnglesClose(Double a, Double b)
    	{
    		// Closeness is decided by DoubleUtil.AreClose, so angles near 90 or 270 take the
    		// vertical branches.
    		return Torvoto.Presentation.DoubleUtil.AreClose(a, b);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double Tangent(Double a)
    	{
    		// Math.Tan expects radians, so callers convert degrees first.
    		return Math.Tan(a);
    	}

    	[MethodImpl(MethodImplOptions.NoInlining)]
        internal static Double SquareRoot(Double a)
    	{
    		return Math.Sqrt(a);
    	}
	}
}
