/*
 * Turns a graphic position object into the rectangle, size and point types used by layout metrics,
 * Win32 and WPF code. The public extension methods take an object and read its values through
 * small cast helpers, either as IReadonlyGraphicPosition or as
 * GraphicsPositionBase<GraphicsPosition>, so an object of the wrong type fails with an
 * InvalidCastException. Most paths first run ValidatePosition to reject NaN values, raise width
 * and height to at least 2, add an optional offset, and convert the corners to short integers. The
 * integer rectangles store an inclusive far corner, which is origin plus size minus 1.
 */
namespace PositionGeometry
{
	internal static class PositionExtensions
	{
		
        /// <summary>
        /// Same as GetShortBoundsOffset with a zero offset.
        /// </summary>
        public static LayoutMetrics.LayoutMetric GetShortBounds(this object position)
        {
            return GetShortBoundsOffset(position, default(System.Windows.Vector));
        }
		
		
        /// <summary>
        /// A width or height below 2 becomes 2 before the rectangle is built, so a width of 0.5 at
        /// X 10 gives a right edge converted from 10 + 2 - 1 = 11.
        /// </summary>
        public static LayoutMetrics.LayoutMetric GetShortBoundsOffset(this object position, System.Windows.Vector offset)
        {
            ValidatePosition(position);
            double width = MaxOf(2.0, GetPositionWidth(position));
            double height = MaxOf(2.0, GetPositionHeight(position));
            return CreateShortRect(GetPositionX(position) + offset.X, GetPositionY(position) + offset.Y, width, height);
        }
		
		
        private static LayoutMetrics.LayoutMetric CreateShortRect(double x, double y, double width, double height)
        {
            // Only x is clamped at -1000, and y passes through unchanged. The clamp happens before
            // width is added, so x = -1500 with width 100 gives a left edge of -1000 and a right
            // edge from -1000 + 99 = -901, which keeps the width rather than the original far
            // edge.
            if (x < -1000.0)
            {
                x = -1000.0;
            }
            // The far corner is inclusive: x 10.2 with width 5 gives a left edge converted from
            // 10.2 and a right edge converted from 10.2 + 5 - 1 = 14.2, both through
            // ToInt16Ceiling.
            return new LayoutMetrics.LayoutMetric
            {
                XCkbWYDbNm = ToInt16Ceiling(x),
                Hu5b1P8R1D = ToInt16Ceiling(y),
                z3MbnJSOfP = ToInt16Ceiling(x + width - 1.0),
                Osbbmkwafp = ToInt16Ceiling(y + height - 1.0)
            };
        }
		
		
        /// <summary>
        /// Same as GetConstrainedBoundsOffset with a zero offset.
        /// </summary>
        public static LayoutMetrics.LayoutMetric GetConstrainedBounds(this object position, double minWidth, double maxWidth, double minHeight, double maxHeight)
        {
            return GetConstrainedBoundsOffset(position, minWidth, maxWidth, minHeight, maxHeight, default(System.Windows.Vector));
        }
		
		
        public static LayoutMetrics.LayoutMetric GetConstrainedBoundsOffset(this object position, double minWidth, double maxWidth, double minHeight, double maxHeight, System.Windows.Vector offset)
        {
            ValidatePosition(position);
            // The floor of 2 is applied first and the caller's limits second, so the final size is
            // whatever ConstrainValue makes of the already raised value.
            double width = ConstrainValue(MaxOf(2.0, GetPositionWidth(position)), minWidth, maxWidth);
            double height = ConstrainValue(MaxOf(2.0, GetPositionHeight(position)), minHeight, maxHeight);
            return CreateShortRect(GetPositionX(position) + offset.X, GetPositionY(position) + offset.Y, width, height);
        }
		
		
        /// <summary>
        /// Unlike the object-based overloads, this method does not run ValidatePosition and does
        /// not apply the floor of 2. Width and height are limited only by the position's own
        /// MinWidth/MaxWidth and MinHeight/MaxHeight.
        /// </summary>
        public static LayoutMetrics.LayoutMetric GetPositionBounds([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Components.IReadonlyGraphicPosition position, System.Windows.Vector offset)
        {
            // The explicit check gives an ArgumentNullException. The object-typed methods instead
            // fail when a cast helper reads a property from null.
            if ((object)position == null)
            {
                throw new System.ArgumentNullException("position");
            }
            return CreateShortRect(GetPositionX(position) + offset.X, GetPositionY(position) + offset.Y, ConstrainValue(GetPositionWidth(position), GetPositionMinWidth(position), GetPositionMaxWidth(position)),
            ConstrainValue(GetPositionHeight(position), GetPositionMinHeight(position), GetPositionMaxHeight(position)));
        }
		
		
        /// <summary>
        /// This is the size counterpart of GetPositionBounds, with no offset, no validation and no
        /// integer conversion.
        /// </summary>
        public static System.Windows.Size GetConstrainedSize([Torvoto.Annotations.NotNullAttribute] this FenviDor.Hmi.Components.IReadonlyGraphicPosition position)
        {
            if ((object)position == null)
            {
                throw new System.ArgumentNullException("position");
            }
            return new System.Windows.Size(ConstrainValue(GetPositionWidth(position), GetPositionMinWidth(position), GetPositionMaxWidth(position)),
            ConstrainValue(GetPositionHeight(position), GetPositionMinHeight(position), GetPositionMaxHeight(position)));
        }
		
		
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TRect GetWin32Rect(this object position)
        {
            return GetWin32RectOffset(position, default(System.Windows.Vector));
        }
		
		
        /// <summary>
        /// Validation reads through IReadonlyGraphicPosition, while the coordinates are read
        /// through GraphicsPositionBase&lt;GraphicsPosition&gt;. The object must therefore cast to
        /// both types.
        /// </summary>
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TRect GetWin32RectOffset(this object position, System.Windows.Vector offset)
        {
            ValidatePosition(position);
            double width = MaxOf(2.0, GetGraphicWidth(position));
            double height = MaxOf(2.0, GetGraphicHeight(position));
            FenviDor.GraphicsDesigner.Presentation.Win32.TRect rect = default(FenviDor.GraphicsDesigner.Presentation.Win32.TRect);
            // Unlike CreateShortRect, this method applies no -1000 clamp to x.
            rect._x1 = ToInt16Ceiling(GetGraphicX(position) + offset.X);
            rect._y1 = ToInt16Ceiling(GetGraphicY(position) + offset.Y);
            rect._x2 = ToInt16Ceiling(GetGraphicX(position) + offset.X + width - 1.0);
            rect._y2 = ToInt16Ceiling(GetGraphicY(position) + offset.Y + height - 1.0);
            return rect;
        }
		
		
        /// <summary>
        /// Fractional coordinates are kept. Rect stores Width and Height rather than a far corner,
        /// so no 1 is subtracted here.
        /// </summary>
        public static System.Windows.Rect GetWpfRect(this object position, System.Windows.Vector offset = default(System.Windows.Vector))
        {
            ValidatePosition(position);
            double width = MaxOf(2.0, GetGraphicWidth(position));
            double height = MaxOf(2.0, GetGraphicHeight(position));
            System.Windows.Rect rect = default(System.Windows.Rect);
            rect.X = GetGraphicX(position) + offset.X;
            rect.Y = GetGraphicY(position) + offset.Y;
            rect.Width = width;
            rect.Height = height;
            return rect;
        }
		
		
        /// <summary>
        /// Nothing is validated and no minimum is applied, so NaN and zero sizes pass through as
        /// they are.
        /// </summary>
        public static System.Windows.Size GetGraphicSize(this object position)
        {
            return new System.Windows.Size(GetGraphicWidth(position), GetGraphicHeight(position));
        }
		
		
        /// <summary>
        /// The corners match GetWin32RectOffset, but each value is first clamped to the short range
        /// and then passed to the same ToInt16Ceiling conversion.
        /// </summary>
        public static FenviDor.GraphicsDesigner.Presentation.Win32.TRect GetWin32RectRounded(this object position, System.Windows.Vector offset)
        {
            ValidatePosition(position);
            double width = MaxOf(2.0, GetGraphicWidth(position));
            double height = MaxOf(2.0, GetGraphicHeight(position));
            FenviDor.GraphicsDesigner.Presentation.Win32.TRect rect = default(FenviDor.GraphicsDesigner.Presentation.Win32.TRect);
            rect._x1 = ClampRoundToInt16(GetGraphicX(position) + offset.X);
            rect._y1 = ClampRoundToInt16(GetGraphicY(position) + offset.Y);
            rect._x2 = ClampRoundToInt16(GetGraphicX(position) + offset.X + width - 1.0);
            rect._y2 = ClampRoundToInt16(GetGraphicY(position) + offset.Y + height - 1.0);
            return rect;
        }
		
		
        internal static short ClampRoundToInt16(double value)
        {
            // For example, 40000 returns 32767 and -40000 returns -32768 without calling
            // ToInt16Ceiling. Values in range go to ToInt16Ceiling unchanged.
            if (value > 32767.0)
            {
                return 32767;
            }
            if (value < -32768.0)
            {
                return -32768;
            }
            return ToInt16Ceiling(value);
        }
		
		
        public static System.Windows.Point GetPosition(this object position)
        {
            // All four values are validated even though only X and Y are returned, so a NaN width
            // or height also makes this method throw.
            ValidatePosition(position);
            System.Windows.Point point = default(System.Windows.Point);
            point.X = GetPositionX(position);
            point.Y = GetPositionY(position);
            return point;
        }
		
		
        internal static void ValidatePosition(object position)
        {
            // The checks run in the order X, Y, width, height and stop at the first NaN, which
            // decides the message. Infinities are not NaN and pass.
            if (IsNaNValue(GetPositionX(position)))
            {
                throw new System.InvalidOperationException("The x of the position is not a number.");
            }
            if (IsNaNValue(GetPositionY(position)))
            {
                throw new System.InvalidOperationException("The y of the position is not a number.");
            }
            if (IsNaNValue(GetPositionWidth(position)))
            {
                throw new System.InvalidOperationException("The width of the position is not a number.");
            }
            if (IsNaNValue(GetPositionHeight(position)))
            {
                throw new System.InvalidOperationException("The height of the position is not a number.");
            }
        }
		
		
        /// <summary>
        /// Each Position getter casts to IReadonlyGraphicPosition. A null argument casts to null,
        /// and the property read then throws a NullReferenceException.
        /// </summary>
        internal static double GetPositionWidth(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).Width;
        }
		
		
        internal static double MaxOf(double first, double second)
        {
            return System.Math.Max(first, second);
        }
		
		
        internal static double GetPositionHeight(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).Height;
        }
		
		
        internal static double GetPositionX(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).X;
        }
		
		
        internal static double GetPositionY(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).Y;
        }
		
		
        /// <summary>
        /// Every integer corner in this class goes through this single conversion. Out-of-range
        /// handling is left to SafeCeilingToInt16.
        /// </summary>
        internal static short ToInt16Ceiling(double value)
        {
            return Torvoto.Presentation.NumberConvertExtensions.SafeCeilingToInt16(value);
        }
		
		
        /// <summary>
        /// The bounds come either from the caller or from the position's own Min/Max properties.
        /// </summary>
        internal static double ConstrainValue(double value, double minimum, double maximum)
        {
            return Torvoto.CommonExtensions.ConstrainToRange(value, minimum, maximum);
        }
		
		
        internal static double GetPositionMinWidth(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).MinWidth;
        }
		
		
        internal static double GetPositionMaxWidth(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).MaxWidth;
        }
		
		
        internal static double GetPositionMinHeight(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).MinHeight;
        }
		
		
        internal static double GetPositionMaxHeight(object position)
        {
            return ((FenviDor.Hmi.Components.IReadonlyGraphicPosition)position).MaxHeight;
        }
		
		
        /// <summary>
        /// Each Graphic getter casts to the concrete GraphicsPositionBase&lt;GraphicsPosition&gt;
        /// rather than the interface. Only the Win32, WPF and graphic-size methods read through
        /// these getters.
        /// </summary>
        internal static double GetGraphicWidth(object position)
        {
            return ((FenviDor.GraphicsDesign.GraphicsPositionBase<FenviDor.GraphicsDesign.GraphicsPosition>)position).Width;
        }
		
		
        internal static double GetGraphicHeight(object position)
        {
            return ((FenviDor.GraphicsDesign.GraphicsPositionBase<FenviDor.GraphicsDesign.GraphicsPosition>)position).Height;
        }
		
		
        internal static double GetGraphicX(object position)
        {
            return ((FenviDor.GraphicsDesign.GraphicsPositionBase<FenviDor.GraphicsDesign.GraphicsPosition>)position).X;
        }
		
		
        internal static double GetGraphicY(object position)
        {
            return ((FenviDor.GraphicsDesign.GraphicsPositionBase<FenviDor.GraphicsDesign.GraphicsPosition>)position).Y;
        }
		
		
        internal static bool IsNaNValue(double value)
        {
            return double.IsNaN(value);
        }

	}
	
}
