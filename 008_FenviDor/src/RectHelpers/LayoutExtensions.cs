/*
 * Converts graphic positions into integer rectangles (Rect, TRect), WPF rectangles, points and
 * sizes. Most entry points take an object and cast it to IReadonlyGraphicPosition or
 * GraphicsPositionBase<GraphicsPosition>, so a wrong type fails with InvalidCastException.
 * Positions are first checked by EnsurePositionIsCorrect, then width and height are floored at 2.0
 * or clamped to a range. Finally CreateRect or CreateRectAsLong, or equivalent inline code, rounds
 * them to Int16 corners with an inclusive right and bottom edge. The WithOffset variants take a
 * vector, and the shorter overloads delegate to them with a zero vector.
 */
using System;
using System.Windows;
using Torvoto;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.Hmi.Components;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto.Presentation;

namespace RectHelpers
{
    using Rect = FenviDor.Build.Common.Structs.Rect;

    /// <summary>
    /// Расширения для позиций в зависимости от интерфейса.
    /// </summary>
    internal static class LayoutExtensions
    {
        #region Helper methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void EnsurePositionIsCorrect(object position)
        {
            // Rejects NaN in all four coordinates before callers use them, because Math.Max(2.0,
            // NaN) returns NaN, so the later 2.0 floor would not filter it. A null position gets
            // through the cast and fails with NullReferenceException on the first property read.
            if (Double.IsNaN(((IReadonlyGraphicPosition) position).X))
            {
                throw new InvalidOperationException("The x of the position is not a number.");
            }

            if (Double.IsNaN(((IReadonlyGraphicPosition) position).Y))
            {
                throw new InvalidOperationException("The y of the position is not a number.");
            }

            if (Double.IsNaN(((IReadonlyGraphicPosition) position).Width))
            {
                throw new InvalidOperationException("The width of the position is not a number.");
            }

            if (Double.IsNaN(((IReadonlyGraphicPosition) position).Height))
            {
                throw new InvalidOperationException("The height of the position is not a number.");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect CreateRect(double x, double y, double width, double height)
        {
            var toReturn = new Rect();

            // Math.Round uses banker's rounding here, so 2.5 becomes 2 and 3.5 becomes 4.
            // Convert.ToInt16 throws OverflowException once the rounded value leaves the Int16
            // range.
            toReturn._x1 = Convert.ToInt16(Math.Round(x));
            toReturn._y1 = Convert.ToInt16(Math.Round(y));
            // The right and bottom edges are inclusive. For x = 10.4 and width = 5.6, _x1 = 10,
            // Math.Round(5.6) = 6, and _x2 = 10 + 6 - 1 = 15.
            toReturn._x2 = NumberConvertExtensions.SafeRoundToInt16(toReturn._x1 + Math.Round(width) - 1.0);
            toReturn._y2 = NumberConvertExtensions.SafeRoundToInt16(toReturn._y1 + Math.Round(height) - 1.0);

            return toReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Rect CreateRectAsLong(double x, double y, double width, double height)
        {
            // Only the left edge is raised to -1000; y is not limited. For x = -1500 and width =
            // 100, _x1 = -1000 and _x2 = -901.
            if (x < -1000.0) {
                x = -1000.0;
            }

            var toReturn = new Rect();

            toReturn._x1 = Convert.ToInt16(Math.Round(x));
            toReturn._y1 = Convert.ToInt16(Math.Round(y));
            toReturn._x2 = NumberConvertExtensions.SafeRoundToInt16(toReturn._x1 + Math.Round(width) - 1.0);
            toReturn._y2 = NumberConvertExtensions.SafeRoundToInt16(toReturn._y1 + Math.Round(height) - 1.0);

            return toReturn;
        }

        #endregion

        #region readonly, работа с readonly вершиной

        /// <summary>
        /// Формирует прямоугольник из позиции readonly вершины
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetBounds(this object position)
        {
            // A default Vector is (0, 0), so no offset is applied.
            return position.GetBoundsWithOffset(default(System.Windows.Vector));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetBoundsWithOffset(
            this object position, System.Windows.Vector sizeExpanding)
        {
            // The validation has to run before the Math.Max calls below, which would otherwise let
            // NaN pass through.
            EnsurePositionIsCorrect(position);

            // The 2.0 floor gives every rectangle a span of at least two pixels. A width of 0.5
            // becomes 2, so _x2 = _x1 + 1.
            double width = Math.Max(2.0, ((IReadonlyGraphicPosition)position).Width);
            double height = Math.Max(2.0, ((IReadonlyGraphicPosition)position).Height);

            // sizeExpanding is added to the position, which moves the rectangle; it does not widen
            // it.
            return CreateRectAsLong(
                ((IReadonlyGraphicPosition)position).X + sizeExpanding.X,
                ((IReadonlyGraphicPosition)position).Y + sizeExpanding.Y,
                width, height);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetArrangeRect([NotNull] this IReadonlyGraphicPosition position, System.Windows.Vector expanding)
        {
            // This overload takes the typed interface and skips the NaN check. Its size comes from
            // the MinWidth/MaxWidth and MinHeight/MaxHeight limits instead of the 2.0 floor.
            if (position == null) {
                throw new ArgumentNullException("position");
            }

            return CreateRectAsLong(
                position.X + expanding.X, 
                position.Y + expanding.Y,
                CommonExtensions.ConstrainToRange(position.Width, position.MinWidth, position.MaxWidth),
                CommonExtensions.ConstrainToRange(position.Height, position.MinHeight, position.MaxHeight));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size GetConstrainedSize([NotNull] this IReadonlyGraphicPosition position)
        {
            if (position == null) {
                throw new ArgumentNullException("position");
            }

            // This computes the same constrained size as GetArrangeRect, but leaves it unrounded
            // and as a WPF Size.
            return new Size(
                CommonExtensions.ConstrainToRange(position.Width, position.MinWidth, position.MaxWidth),
                CommonExtensions.ConstrainToRange(position.Height, position.MinHeight, position.MaxHeight));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Point GetLocation(this object position)
        {
            EnsurePositionIsCorrect(position);

            var toReturn = new System.Windows.Point();

            // X and Y are copied as doubles, with no rounding or clamping.
            toReturn.X = ((IReadonlyGraphicPosition)position).X;
            toReturn.Y = ((IReadonlyGraphicPosition)position).Y;

            return toReturn;
        }

        #endregion

        #region writable, работа с writable вершиной

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Rect GetWpfRect(this object a, System.Windows.Vector offset = new System.Windows.Vector())
        {
            // The object must pass both the IReadonlyGraphicPosition cast in the check and the
            // GraphicsPositionBase<GraphicsPosition> cast below.
            EnsurePositionIsCorrect(a);

            double width = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>)a).Width);
            double height = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>)a).Height);

            // A default System.Windows.Rect is (0, 0, 0, 0), so the setters below can assign
            // fields directly. The 2.0 floor keeps Width and Height non-negative, which the Rect
            // setters require.
            System.Windows.Rect rect = default(System.Windows.Rect);

            rect.X = ((GraphicsPositionBase<GraphicsPosition>)a).X + offset.X;
            rect.Y = ((GraphicsPositionBase<GraphicsPosition>)a).Y + offset.Y;
            rect.Width = width;
            rect.Height = height;

            return rect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static System.Windows.Size GetSize(this object a)
        {
            // Width and height are returned as stored, with no NaN check and no 2.0 floor.
            return new System.Windows.Size(
                ((GraphicsPositionBase<GraphicsPosition>)a).Width, 
                ((GraphicsPositionBase<GraphicsPosition>)a).Height);
        }

        #endregion

        #region работа с writable вершиной который задается в Rect

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetConstrainedBounds(this object a, double minWidth, double maxWidth, double minHeight, double maxHeight)
        {
            return a.GetConstrainedBoundsWithOffset(minWidth, maxWidth, minHeight, maxHeight, default(System.Windows.Vector));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Rect GetConstrainedBoundsWithOffset(this object a, double minWidth, double maxWidth, double minHeight, double maxHeight, System.Windows.Vector sizeExpanding)
        {
            EnsurePositionIsCorrect(a);

            // The 2.0 floor is applied before the caller's limits, so a maxWidth below 2 can still
            // shrink the result.
            double width = CommonExtensions.ConstrainToRange(Math.Max(2.0, ((IReadonlyGraphicPosition)a).Width), minWidth, maxWidth);
            double height = CommonExtensions.ConstrainToRange(Math.Max(2.0, ((IReadonlyGraphicPosition)a).Height), minHeight, maxHeight);

            // The result goes through CreateRectAsLong, so the left edge is held at -1000 or
            // higher.
            return CreateRectAsLong(((IReadonlyGraphicPosition)a).X + sizeExpanding.X, ((IReadonlyGraphicPosition)a).Y + sizeExpanding.Y, width, height);
        }

        #endregion

        #region работа с writable вершиной которая задается в Point
        /// <summary>
        /// Точка в числах типа Int16. В случае, если выходит за пределы выполняется проекция на MaxValue (MinValue)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Int16 ToClampedInt16(this double a)
        {
            // Out-of-range values saturate instead of throwing. For example, 40000 becomes 32767
            // and -40000 becomes -32768. Only in-range values reach SafeCeilingToInt16.
            if (a > Int16.MaxValue)
            {
                return Int16.MaxValue;
            }

            if (a < Int16.MinValue)
            {
                return Int16.MinValue;
            }

            return NumberConvertExtensions.SafeCeilingToInt16(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetWin32Rect(this object a)
        {
            return a.GetWin32RectWithOffset(default(System.Windows.Vector));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetWin32RectWithOffset(this object a, System.Windows.Vector expanding)
        {
            EnsurePositionIsCorrect(a);

            double width = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>)a).Width);

            double height = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>)a).Height);

            TRect tRect = default(TRect);

            // This mirrors CreateRect inline but produces a TRect, with the offset added before
            // rounding. It has no -1000 limit on the left edge.
            tRect._x1 = Convert.ToInt16(Math.Round(((GraphicsPositionBase<GraphicsPosition>)a).X + expanding.X));
            tRect._y1 = Convert.ToInt16(Math.Round(((GraphicsPositionBase<GraphicsPosition>)a).Y + expanding.Y));
            tRect._x2 = NumberConvertExtensions.SafeRoundToInt16(tRect._x1 + Math.Round(width) - 1.0);
            tRect._y2 = NumberConvertExtensions.SafeRoundToInt16(tRect._y1 + Math.Round(height) - 1.0);

            return tRect;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TRect GetWin32ArrangeRect(this object a, System.Windows.Vector expanding)
        {
            EnsurePositionIsCorrect(a);

            double width = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>) a).Width);
            double height = Math.Max(2.0, ((GraphicsPositionBase<GraphicsPosition>)a).Height);

            TRect tRect = default(TRect);

            // Unlike GetWin32RectWithOffset, each corner is converted separately with
            // ToClampedInt16, and width is not rounded first. The far edge is derived from the
            // unrounded X. For X = 10.4 and width = 5.6, _x1 comes from 10.4 and _x2 from 15.0.
            tRect._x1 = (((GraphicsPositionBase<GraphicsPosition>)a).X + expanding.X).ToClampedInt16();
            tRect._y1 = (((GraphicsPositionBase<GraphicsPosition>)a).Y + expanding.Y).ToClampedInt16();
            tRect._x2 = ((((GraphicsPositionBase<GraphicsPosition>)a).X + expanding.X) + width - 1.0).ToClampedInt16();
            tRect._y2 = ((((GraphicsPositionBase<GraphicsPosition>)a).Y + expanding.Y) + height - 1.0).ToClampedInt16();

            return tRect;
        }

        #endregion
    }
}
