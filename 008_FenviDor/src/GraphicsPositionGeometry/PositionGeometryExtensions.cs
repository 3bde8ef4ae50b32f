/*
 * Turns graphic position objects into integer bounding boxes, Win32-style rectangles and WPF Rect,
 * Size and Point values, which can be shifted by an offset vector. Most public methods first
 * reject NaN values, raise width and height to at least 2, may clamp them to min and max limits,
 * and then convert the corners to 16-bit coordinates whose right and bottom edges are inclusive
 * (start + size - 1). Values are read through two groups of accessors. IReadonlyGraphicPosition
 * serves bounds and validation, and GraphicsPositionBase<GraphicsPosition> serves the Win32 and
 * Rect paths, so those paths need an object that casts to both. Each overload without an offset
 * passes a zero vector.
 */
using System;
using System.Windows;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;

namespace GraphicsPositionGeometry
{
    internal static class PositionGeometryExtensions
    {
        public static ElementBounds GetBounds(this object graphics)
        {
            return graphics.GetBoundsWithOffset(new Vector());
        }

        /// <summary>
        /// Example: with X=10.2, Y=5, Width=0.5, Height=30 and offset (3,0), the width is raised to
        /// 2, so CreateBounds gets x=13.2, y=5, width 2 and height 30.
        /// </summary>
        public static ElementBounds GetBoundsWithOffset(this object graphics, Vector offset)
        {
            ValidatePosition(graphics);

            double actualWidth = Math.Max(2, GetWidth(graphics));
            double actualHeight = Math.Max(2, GetHeight(graphics));

            return CreateBounds(GetX(graphics) + offset.X, GetY(graphics) + offset.Y, actualWidth, actualHeight);
        }

        /// <summary>
        /// Only x is floored at -1000, and y passes through unchanged. Each far corner is start +
        /// size - 1, so a width of 2 covers two cells. Example: x=-1500 with width 40 becomes
        /// x=-1000, and X2 is computed from -961.
        /// </summary>
        private static ElementBounds CreateBounds(double x, double y, double width, double height)
        {
            if (x < -1000)
                x = -1000;

            return new ElementBounds
            {
                X1 = NumberConvertExtensions.SafeCeilingToInt16(x),
                Y1 = NumberConvertExtensions.SafeCeilingToInt16(y),
                X2 = NumberConvertExtensions.SafeCeilingToInt16(x + width - 1),
                Y2 = NumberConvertExtensions.SafeCeilingToInt16(y + height - 1)
            };
        }

        public static ElementBounds GetConstrainedBounds(this object graphics, double minWidth,
            double maxWidth, double minHeight, double maxHeight)
        {
            return graphics.GetConstrainedBoundsWithOffset(minWidth, maxWidth, minHeight, maxHeight, new Vector());
        }

        /// <summary>
        /// The minimum of 2 is applied before the caller's range, so the range limits decide the
        /// final width and height.
        /// </summary>
        public static ElementBounds GetConstrainedBoundsWithOffset(this object graphics, double minWidth,
            double maxWidth, double minHeight, double maxHeight, Vector offset)
        {
            ValidatePosition(graphics);

            double actualWidth = CommonExtensions.ConstrainToRange(Math.Max(2, GetWidth(graphics)), minWidth, maxWidth);
            double actualHeight = CommonExtensions.ConstrainToRange(Math.Max(2, GetHeight(graphics)), minHeight, maxHeight);

            return CreateBounds(GetX(graphics) + offset.X, GetY(graphics) + offset.Y, actualWidth, actualHeight);
        }

        /// <summary>
        /// Unlike the object-based overloads, this skips the NaN check and the minimum of 2. It
        /// takes its limits from the position's own MinWidth, MaxWidth, MinHeight and MaxHeight.
        /// </summary>
        public static ElementBounds GetPositionBounds([NotNull] this IReadonlyGraphicPosition position, Vector offset)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));

            return CreateBounds(position.X + offset.X, position.Y + offset.Y,
                CommonExtensions.ConstrainToRange(position.Width, position.MinWidth, position.MaxWidth),
                CommonExtensions.ConstrainToRange(position.Height, position.MinHeight, position.MaxHeight));
        }

        /// <summary>
        /// Uses the same constraint rule as GetPositionBounds, but with no offset and no integer
        /// conversion.
        /// </summary>
        public static Size GetConstrainedSize([NotNull] this IReadonlyGraphicPosition position)
        {
            if (position == null) throw new ArgumentNullException(nameof(position));

            return new Size(CommonExtensions.ConstrainToRange(position.Width,
                position.MinWidth, position.MaxWidth),
                CommonExtensions.ConstrainToRange(position.Height,
                position.MinHeight, position.MaxHeight));
        }

        public static TRect GetWin32Rect(this object graphics)
        {
            return graphics.GetWin32RectWithOffset(new Vector());
        }

        /// <summary>
        /// Validation reads through IReadonlyGraphicPosition, while the coordinates come from
        /// GraphicsPositionBase&lt;GraphicsPosition&gt;. Unlike CreateBounds, x is not floored at
        /// -1000 here.
        /// </summary>
        public static TRect GetWin32RectWithOffset(this object graphics, Vector offset)
        {
            ValidatePosition(graphics);

            double actualWidth = Math.Max(2, GetGraphicWidth(graphics));
            double actualHeight = Math.Max(2, GetGraphicHeight(graphics));

            TRect result = new TRect();
            result._x1 = NumberConvertExtensions.SafeCeilingToInt16(GetGraphicX(graphics) + offset.X);
            result._y1 = NumberConvertExtensions.SafeCeilingToInt16(GetGraphicY(graphics) + offset.Y);
            result._x2 = NumberConvertExtensions.SafeCeilingToInt16(GetGraphicX(graphics) + offset.X + actualWidth - 1);
            result._y2 = NumberConvertExtensions.SafeCeilingToInt16(GetGraphicY(graphics) + offset.Y + actualHeight - 1);
            return result;
        }

        /// <summary>
        /// The result keeps fractional coordinates and the full width and height. No -1 is applied
        /// because Rect stores a size rather than an inclusive far corner.
        /// </summary>
        public static Rect GetRect(this object graphics, Vector offset = new Vector())
        {
            ValidatePosition(graphics);

            double actualWidth = Math.Max(2, GetGraphicWidth(graphics));
            double actualHeight = Math.Max(2, GetGraphicHeight(graphics));

            Rect result = new Rect();
            result.X = GetGraphicX(graphics) + offset.X;
            result.Y = GetGraphicY(graphics) + offset.Y;
            result.Width = actualWidth;
            result.Height = actualHeight;
            return result;
        }

        /// <summary>
        /// There is no NaN check and no minimum, so the raw width and height pass straight through.
        /// </summary>
        public static Size GetSize(this object graphics)
        {
            return new Size(GetGraphicWidth(graphics), GetGraphicHeight(graphics));
        }

        /// <summary>
        /// Each coordinate is forced into short range before rounding. For example, an X of 40000
        /// yields 32767 and -40000 yields -32768.
        /// </summary>
        public static TRect GetClampedWin32Rect(this object graphics, Vector offset)
        {
            ValidatePosition(graphics);

            double actualWidth = Math.Max(2, GetGraphicWidth(graphics));
            double actualHeight = Math.Max(2, GetGraphicHeight(graphics));

            TRect result = new TRect();
            result._x1 = _bound_int16(GetGraphicX(graphics) + offset.X);
            result._y1 = _bound_int16(GetGraphicY(graphics) + offset.Y);
            result._x2 = _bound_int16(GetGraphicX(graphics) + offset.X + actualWidth - 1);
            result._y2 = _bound_int16(GetGraphicY(graphics) + offset.Y + actualHeight - 1);
            return result;
        }

        /// <summary>
        /// Values above short.MaxValue or below short.MinValue map to that limit, and everything
        /// else is cast directly.
        /// </summary>
        private static short _bound_int16(int value)
        {
            if (value > short.MaxValue)
                return short.MaxValue;

            if (value < short.MinValue)
                return short.MinValue;

            return (short)value;
        }

        /// <summary>
        /// Values outside short range map to the nearest limit. Values inside the range, such as
        /// 12.3, are handed to SafeCeilingToInt16.
        /// </summary>
        private static short _bound_int16(double value)
        {
            if (value > short.MaxValue)
                return short.MaxValue;
            if (value < short.MinValue)
                return short.MinValue;
            return value.SafeCeilingToInt16();
        }

        /// <summary>
        /// Returns the top-left corner without offset or rounding, after validation.
        /// </summary>
        public static Point GetPosition(this object graphics)
        {
            ValidatePosition(graphics);

            Point result = new Point();
            result.X = GetX(graphics);
            result.Y = GetY(graphics);
            return result;
        }

        /// <summary>
        /// Checks X, Y, Width and Height in that order and throws on the first NaN; infinities
        /// pass. An object that does not implement IReadonlyGraphicPosition fails with
        /// InvalidCastException in the cast inside GetX.
        /// </summary>
        private static void ValidatePosition(object position)
        {
            if (double.IsNaN(GetX(position)))
                throw new InvalidOperationException("The x of the position is not a number.");
            if (double.IsNaN(GetY(position)))
                throw new InvalidOperationException("The y of the position is not a number.");
            if (double.IsNaN(GetWidth(position)))
                throw new InvalidOperationException("The width of the position is not a number.");
            if (double.IsNaN(GetHeight(position)))
                throw new InvalidOperationException("The height of the position is not a number.");
        }

        /// <summary>
        /// The cast is a hard cast, so any other type throws InvalidCastException, and null fails
        /// when the member is read.
        /// </summary>
        internal static double GetWidth(object position)
        {
            return ((IReadonlyGraphicPosition)position).Width;
        }

        internal static double GetHeight(object position)
        {
            return ((IReadonlyGraphicPosition)position).Height;
        }

        internal static double GetX(object position)
        {
            return ((IReadonlyGraphicPosition)position).X;
        }

        internal static double GetY(object position)
        {
            return ((IReadonlyGraphicPosition)position).Y;
        }

        internal static double GetMinWidth(object position)
        {
            return ((IReadonlyGraphicPosition)position).MinWidth;
        }

        internal static double GetMaxWidth(object position)
        {
            return ((IReadonlyGraphicPosition)position).MaxWidth;
        }

        internal static double GetMinHeight(object position)
        {
            return ((IReadonlyGraphicPosition)position).MinHeight;
        }

        internal static double GetMaxHeight(object position)
        {
            return ((IReadonlyGraphicPosition)position).MaxHeight;
        }

        /// <summary>
        /// Follows the same cast pattern for the GraphicsPositionBase&lt;GraphicsPosition&gt; view
        /// that the Win32 and Rect methods use.
        /// </summary>
        internal static double GetGraphicWidth(object graphics)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)graphics).Width;
        }

        internal static double GetGraphicHeight(object graphics)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)graphics).Height;
        }

        internal static double GetGraphicX(object graphics)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)graphics).X;
        }

        internal static double GetGraphicY(object graphics)
        {
            return ((GraphicsPositionBase<GraphicsPosition>)graphics).Y;
        }
    }
}
