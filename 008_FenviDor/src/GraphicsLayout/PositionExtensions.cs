using System;
using System.Linq;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Components;
using System.Runtime.CompilerServices;
using Rect = FenviDor.Build.Common.Structs.Rect;

namespace GraphicsLayout
{
    internal static class PositionExtensions
    {
        /// <summary>
        ///   Converts the position to a rectangle in HMI coordinates.
        /// </summary>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetBounds(this object position)
        {
            // A zero vector leaves the location unmoved, so this gives the same rect as an offset
            // call with no shift.
            return GetBoundsOffset(position, default(Vector));
        }

        /// <summary>
        ///   Converts the position to a rectangle in HMI coordinates, moved by the given vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetBoundsOffset(this object position, Vector vector)
        {
            // Validation runs first so that a NaN never reaches Math.Round or Convert.ToInt16
            // below.
            CheckPosition(position);
            // Widths below 2 are raised to 2, so the rect always spans at least two units; x2 ends
            // up at least x1 + 1.
            var width = Math.Max(2d, GetWidth(position));
            var height = Math.Max(2d, GetHeight(position));
            // The offset is added before rounding, so a fractional x and a fractional offset can
            // round to a different cell than each would alone.
            return MakeRectFromXywhPrivate(GetX(position) + vector.X, GetY(position) + vector.Y, width, height);
        }

        /// <summary>
        ///   Creates a rectangle in HMI coordinates from a location and a size.
        /// </summary>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect MakeRect(double x, double y, double width, double height)
        {
            // Math.Round rounds midpoints to even, so 2.5 gives 2 and 3.5 gives 4. Convert.ToInt16
            // throws OverflowException when the rounded value is outside the 16-bit range.
            var left = Convert.ToInt16(Math.Round(x));
            var top = Convert.ToInt16(Math.Round(y));
            // Width and height are rounded on their own rather than the right edge, so for x =
            // 10.4, y = 20.6, width 5 and height 3 the result is x1 = 10, y1 = 21, x2 = 14, y2 =
            // 23.
            var roundedWidth = Math.Round(width);
            var roundedHeight = Math.Round(height);
            return new Rect
            {
                _x1 = left,
                _y1 = top,
                _x2 = NumberConvertExtensions.SafeRoundToInt16(left + roundedWidth - 1d),
                _y2 = NumberConvertExtensions.SafeRoundToInt16(top + roundedHeight - 1d)
            };
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Rect MakeRectFromXywhPrivate(double x, double y, double width, double height)
        {
            // Only x is held at -1000 or above; y and the size pass through unchanged.
            if (x < -1000d)
            {
                x = -1000d;
            }

            return MakeRect(x, y, width, height);
        }

        /// <summary>
        ///   Converts the position to a rectangle in HMI coordinates, with its size kept within the given limits.
        /// </summary>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetConstrainedBounds(this object position, double minWidth, double maxWidth, double minHeight, double maxHeight)
        {
            return GetConstrainedBoundsOffset(position, minWidth, maxWidth, minHeight, maxHeight, default(Vector));
        }

        /// <summary>
        ///   Converts the position to a rectangle in HMI coordinates, moved by the given vector and with its size
        ///   kept within the given limits.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetConstrainedBoundsOffset(this object position, double minWidth, double maxWidth, double minHeight, double maxHeight, Vector vector)
        {
            CheckPosition(position);
            // The 2-unit minimum is applied first and the caller's limits after it, so a minWidth
            // above 2 still wins.
            var width = CommonExtensions.ConstrainToRange(Math.Max(2d, GetWidth(position)), minWidth, maxWidth);
            var height = CommonExtensions.ConstrainToRange(Math.Max(2d, GetHeight(position)), minHeight, maxHeight);
            return MakeRectFromXywhPrivate(GetX(position) + vector.X, GetY(position) + vector.Y, width, height);
        }

        /// <summary>
        ///   Determines whether the x, y, width and height of this position have valid values.
        /// </summary>
        /// <exception cref="InvalidOperationException">A value is not a number.</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CheckPosition(object position)
        {
            // Each value is read through its own getter and checked in turn, so the first NaN
            // found decides which message is thrown. Infinity is not caught here.
            if (Double.IsNaN(GetX(position)))
                throw new InvalidOperationException("The x of the position is not a number.");

            if (Double.IsNaN(GetY(position)))
                throw new InvalidOperationException("The y of the position is not a number.");

            if (Double.IsNaN(GetWidth(position)))
                throw new InvalidOperationException("The width of the position is not a number.");

            if (Double.IsNaN(GetHeight(position)))
                throw new InvalidOperationException("The height of the position is not a number.");
        }

        /// <summary>
        ///   Converts this position to a valid rectangle in HMI coordinates, in a specific position.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect ToRect([NotNull] this IReadonlyGraphicPosition position, Vector vector)
        {
            // Unlike the object overloads, this path neither checks for NaN nor raises the size to
            // 2; only the position's own minimum and maximum limit it.
            if (position == null)
                throw new ArgumentNullException("position");

            return MakeRectFromXywhPrivate(position.X + vector.X, position.Y + vector.Y,
                CommonExtensions.ConstrainToRange(position.Width, position.MinWidth, position.MaxWidth),
                CommonExtensions.ConstrainToRange(position.Height, position.MinHeight, position.MaxHeight));
        }

        /// <summary>
        ///   Gets the size of this position, kept within its minimum and maximum size.
        /// </summary>
        /// <returns>The size created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetConstrainedSize([NotNull] this IReadonlyGraphicPosition position)
        {
            if (position == null)
                throw new ArgumentNullException("position");
            
            // The size is limited by the position's own minimum and maximum, with no 2-unit floor.
            return new Size(CommonExtensions.ConstrainToRange(position.Width, position.MinWidth, position.MaxWidth), CommonExtensions.ConstrainToRange(position.Height, position.MinHeight, position.MaxHeight));
        }

        /// <summary>
        ///   Converts this position to a Win32.Rect in HMI coordinates.
        /// </summary>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetNativeRect(this object position)
        {
            return GetNativeRectOffset(position, default(Vector));
        }

        /// <summary>
        ///   Converts this position to a Win32.Rect in HMI coordinates.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>
        ///   The rect created.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetNativeRectOffset(this object position, Vector vector)
        {
            // The NaN check reads the values through IReadonlyGraphicPosition, while the rect is
            // built from the GraphicsPositionBase values, so the position has to support both
            // casts.
            CheckPosition(position);
            var width = Math.Max(2d, GetGraphicWidth(position));
            var height = Math.Max(2d, GetGraphicHeight(position));
            // The same rounding and overflow rules as MakeRect apply, but x is not held at -1000
            // or above here.
            var left = Convert.ToInt16(Math.Round(GetGraphicX(position) + vector.X));
            var top = Convert.ToInt16(Math.Round(GetGraphicY(position) + vector.Y));
            var roundedWidth = Math.Round(width);
            var roundedHeight = Math.Round(height);

            TRect result = default(TRect);
            result._x1 = left;
            result._y1 = top;
            result._x2 = NumberConvertExtensions.SafeRoundToInt16(left + roundedWidth - 1d);
            result._y2 = NumberConvertExtensions.SafeRoundToInt16(top + roundedHeight - 1d);
            return result;
        }

        /// <summary>
        ///   Converts this position to a WPF rectangle, moved by the given vector.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Rect GetWpfRect(this object position, Vector vector = default(Vector))
        {
            CheckPosition(position);
            var width = Math.Max(2d, GetGraphicWidth(position));
            var height = Math.Max(2d, GetGraphicHeight(position));
            // The WPF rect keeps the unrounded double values, with the 2-unit minimum size only.
            return new System.Windows.Rect(GetGraphicX(position) + vector.X, GetGraphicY(position) + vector.Y, width, height);
        }

        /// <summary>
        ///   Gets the size of this position.
        /// </summary>
        /// <returns>The size created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetSize(this object position)
        {
            // The raw width and height are returned, with no NaN check and no 2-unit floor.
            return new Size(GetGraphicWidth(position), GetGraphicHeight(position));
        }

        /// <summary>
        ///   Converts this position to a Win32.Rect in HMI coordinates, with every edge kept in the 16-bit range.
        /// </summary>
        /// <param name="vector">The vector.</param>
        /// <returns>The rect created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetNativeRectFromBounds(this object position, Vector vector)
        {
            CheckPosition(position);
            var width = Math.Max(2d, GetGraphicWidth(position));
            var height = Math.Max(2d, GetGraphicHeight(position));

            TRect result = default(TRect);
            // Every edge is computed from the unrounded values and limited to the 16-bit range, so
            // out-of-range input is pinned to the limit instead of throwing as the rounding paths
            // do.
            result._x1 = ClampToInt16Value(GetGraphicX(position) + vector.X);
            result._y1 = ClampToInt16Value(GetGraphicY(position) + vector.Y);
            // The right edge is derived from the unrounded x, so x = 10.4 with width 5 passes 14.4
            // to ClampToInt16Value rather than 14.
            result._x2 = ClampToInt16Value(GetGraphicX(position) + vector.X + width - 1d);
            result._y2 = ClampToInt16Value(GetGraphicY(position) + vector.Y + height - 1d);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ClampToInt16Value(double value)
        {
            // For example, 40000 gives 32767 and -50000 gives -32768. Only values already within
            // the range reach the conversion below.
            if (value > 32767d)
            {
                return 32767;
            }

            if (value < -32768d)
            {
                return -32768;
            }

            return NumberConvertExtensions.SafeRoundToInt16(value);
        }

        /// <summary>
        ///   Gets the location of this position.
        /// </summary>
        /// <returns>The point created.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Point GetPosition(this object position)
        {
            // The point carries the unrounded x and y, with no offset and no clamping.
            CheckPosition(position);
            return new Point(GetX(position), GetY(position));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetWidth(object position)
        {
            // The cast throws InvalidCastException when the object does not implement
            // IReadonlyGraphicPosition.
            return ((IReadonlyGraphicPosition)position).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetHeight(object position)
        {
            return ((IReadonlyGraphicPosition)position).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetX(object position)
        {
            return ((IReadonlyGraphicPosition)position).X;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetY(object position)
        {
            return ((IReadonlyGraphicPosition)position).Y;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetGraphicWidth(object position)
        {
            // These Graphic getters require the object to be a
            // GraphicsPositionBase<GraphicsPosition>, which is a narrower demand than the
            // interface getters above.
            return ((GraphicsPositionBase<GraphicsPosition>)position).Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetGraphicHeight(object position)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)position).Height;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetGraphicX(object position)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)position).X;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetGraphicY(object position)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)position).Y;
        }
    }
}
