/*
 * Converts between the numeric-character alignment enums and the WPF HorizontalAlignment and
 * VerticalAlignment values, and turns a per-axis margin plus alignment into a WPF Thickness and
 * back. The Get methods put the stored margin on the side the content is aligned to. The Set
 * methods read back only that side. Two models are handled: NumericCharFontPropertyInfo, whose
 * margins sit on nested horizontal and vertical position objects, and NewFontPostionData, whose
 * margins are flat fields written through Convert.ToInt32. Each margin method takes object and
 * casts it directly, so the caller must pass the matching model type.
 */
using System;
using System.Windows;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Font;

namespace NumericCharLayout
{
    internal static class NumericCharLayoutExtensions
    {
        /// <summary>
        /// Maps Left, Right and Center to the WPF value of the same name; any other value throws
        /// InvalidOperationException, whose message names the value via ToString, or gives its
        /// number if it is undefined.
        /// </summary>
        public static HorizontalAlignment ToWpfHorizontalAlignment(this NumericCharHorizontalAlignmentType alignment)
        {
            switch (alignment)
            {
                case NumericCharHorizontalAlignmentType.Left:
                    return HorizontalAlignment.Left;
                case NumericCharHorizontalAlignmentType.Right:
                    return HorizontalAlignment.Right;
                case NumericCharHorizontalAlignmentType.Center:
                    return HorizontalAlignment.Center;
                default:
                    throw new InvalidOperationException("不支持的NumericCharHorizontalAlignmentType：" + alignment.ToString());
            }
        }

        /// <summary>
        /// Reverse mapping. WPF's HorizontalAlignment.Stretch has no counterpart here, so it
        /// reaches the default branch and throws.
        /// </summary>
        public static NumericCharHorizontalAlignmentType ToNumericHorizontalAlignment(this HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    return NumericCharHorizontalAlignmentType.Left;
                case HorizontalAlignment.Right:
                    return NumericCharHorizontalAlignmentType.Right;
                case HorizontalAlignment.Center:
                    return NumericCharHorizontalAlignmentType.Center;
                default:
                    throw new InvalidOperationException("不支持的HorizontalAlignment：" + alignment.ToString());
            }
        }

        /// <summary>
        /// Same scheme as the horizontal mapping, for Bottom, Top and Center.
        /// </summary>
        public static VerticalAlignment ToWpfVerticalAlignment(this NumericCharVerticalAlignmentType alignment)
        {
            switch (alignment)
            {
                case NumericCharVerticalAlignmentType.Bottom:
                    return VerticalAlignment.Bottom;
                case NumericCharVerticalAlignmentType.Top:
                    return VerticalAlignment.Top;
                case NumericCharVerticalAlignmentType.Center:
                    return VerticalAlignment.Center;
                default:
                    throw new InvalidOperationException("不支持的NumericCharVerticalAlignmentType：" + alignment.ToString());
            }
        }

        /// <summary>
        /// VerticalAlignment.Stretch has no counterpart and throws, as in the horizontal reverse
        /// mapping.
        /// </summary>
        public static NumericCharVerticalAlignmentType ToNumericVerticalAlignment(this VerticalAlignment alignment)
        {
            switch (alignment)
            {
                case VerticalAlignment.Bottom:
                    return NumericCharVerticalAlignmentType.Bottom;
                case VerticalAlignment.Top:
                    return NumericCharVerticalAlignmentType.Top;
                case VerticalAlignment.Center:
                    return NumericCharVerticalAlignmentType.Center;
                default:
                    throw new InvalidOperationException("不支持的VerticalAlignment：" + alignment.ToString());
            }
        }

        /// <summary>
        /// Builds a Thickness with at most one non-zero side per axis. For example, Right alignment
        /// with Margin 8 and Center vertical alignment gives Thickness(0, 0, 8, 0). Center leaves
        /// both sides of that axis at 0, so any stored margin is ignored.
        /// </summary>
        public static Thickness GetNumericCharMargin(this object fontInfo)
        {
            // Another type throws InvalidCastException here; null passes the cast and then fails
            // on the property access below.
            var info = (NumericCharFontPropertyInfo)fontInfo;
            double left = 0d;
            double right = 0d;
            double top = 0d;
            double bottom = 0d;

            NumericCharHorizontalPositionInfo horizontal = info.NumericCharHorizontalPosition;
            NumericCharHorizontalAlignmentType horizontalAlignment = horizontal.NumericCharHorizontalAlignmentType;
            // The opposite side stays 0, so the element is offset only from the edge it is
            // anchored to.
            if (horizontalAlignment == NumericCharHorizontalAlignmentType.Left)
            {
                left = horizontal.Margin;
            }
            else if (horizontalAlignment == NumericCharHorizontalAlignmentType.Right)
            {
                right = horizontal.Margin;
            }

            NumericCharVerticalPositionInfo vertical = info.NumericCharVerticalPosition;
            NumericCharVerticalAlignmentType verticalAlignment = vertical.NumericCharVerticalAlignmentType;
            if (verticalAlignment == NumericCharVerticalAlignmentType.Top)
            {
                top = vertical.Margin;
            }
            else if (verticalAlignment == NumericCharVerticalAlignmentType.Bottom)
            {
                bottom = vertical.Margin;
            }

            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Same layout rule as GetNumericCharMargin, but reads the flat HorizontalMargin and
        /// VerticalMargin fields. For example, Left with 5 and Bottom with 3 gives Thickness(5, 0,
        /// 0, 3).
        /// </summary>
        public static Thickness GetFontMargin(this object positionData)
        {
            var data = (NewFontPostionData)positionData;
            double left = 0d;
            double right = 0d;
            double top = 0d;
            double bottom = 0d;

            NumericCharHorizontalAlignmentType horizontalAlignment = data.HorizontalAlignmentType;
            if (horizontalAlignment == NumericCharHorizontalAlignmentType.Left)
            {
                left = data.HorizontalMargin;
            }
            else if (horizontalAlignment == NumericCharHorizontalAlignmentType.Right)
            {
                right = data.HorizontalMargin;
            }

            NumericCharVerticalAlignmentType verticalAlignment = data.VerticalAlignmentType;
            if (verticalAlignment == NumericCharVerticalAlignmentType.Top)
            {
                top = data.VerticalMargin;
            }
            else if (verticalAlignment == NumericCharVerticalAlignmentType.Bottom)
            {
                bottom = data.VerticalMargin;
            }

            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Inverse of GetNumericCharMargin. The alignment must already be set, because it decides
        /// which side of the Thickness is kept; the other sides are discarded. For example, Left
        /// alignment with Thickness(4, 0, 9, 0) stores 4.
        /// </summary>
        public static void SetNumericCharMargin(this object fontInfo, Thickness margin)
        {
            var info = (NumericCharFontPropertyInfo)fontInfo;

            NumericCharHorizontalPositionInfo horizontal = info.NumericCharHorizontalPosition;
            // An alignment value outside the three cases matches no branch and leaves Margin
            // unchanged.
            switch (horizontal.NumericCharHorizontalAlignmentType)
            {
                case NumericCharHorizontalAlignmentType.Right:
                    horizontal.Margin = margin.Right;
                    break;
                case NumericCharHorizontalAlignmentType.Center:
                    // Storing 0 for Center matches the Get method, which never places a margin for
                    // Center.
                    horizontal.Margin = 0d;
                    break;
                case NumericCharHorizontalAlignmentType.Left:
                    horizontal.Margin = margin.Left;
                    break;
            }

            NumericCharVerticalPositionInfo vertical = info.NumericCharVerticalPosition;
            // As on the horizontal axis, Top and Bottom keep their own side and Center resets the
            // margin to 0.
            switch (vertical.NumericCharVerticalAlignmentType)
            {
                case NumericCharVerticalAlignmentType.Top:
                    vertical.Margin = margin.Top;
                    break;
                case NumericCharVerticalAlignmentType.Center:
                    vertical.Margin = 0d;
                    break;
                case NumericCharVerticalAlignmentType.Bottom:
                    vertical.Margin = margin.Bottom;
                    break;
            }
        }

        /// <summary>
        /// Follows the same side-selection rule as SetNumericCharMargin. Convert.ToInt32 rounds to
        /// the nearest integer, with halves going to the even one: 2.5 stores 2 and 3.5 stores 4. A
        /// value outside int range or NaN throws OverflowException.
        /// </summary>
        public static void SetFontMargin(this object positionData, Thickness margin)
        {
            var data = (NewFontPostionData)positionData;

            // If the alignment matches none of the cases, HorizontalMargin keeps its previous
            // value.
            switch (data.HorizontalAlignmentType)
            {
                case NumericCharHorizontalAlignmentType.Left:
                    data.HorizontalMargin = Convert.ToInt32(margin.Left);
                    break;
                case NumericCharHorizontalAlignmentType.Center:
                    data.HorizontalMargin = 0;
                    break;
                case NumericCharHorizontalAlignmentType.Right:
                    data.HorizontalMargin = Convert.ToInt32(margin.Right);
                    break;
            }

            // The cases are listed in a different order, but the mapping is the same as on the
            // horizontal axis: Center stores 0, Top keeps margin.Top and Bottom keeps
            // margin.Bottom.
            switch (data.VerticalAlignmentType)
            {
                case NumericCharVerticalAlignmentType.Center:
                    data.VerticalMargin = 0;
                    break;
                case NumericCharVerticalAlignmentType.Top:
                    data.VerticalMargin = Convert.ToInt32(margin.Top);
                    break;
                case NumericCharVerticalAlignmentType.Bottom:
                    data.VerticalMargin = Convert.ToInt32(margin.Bottom);
                    break;
            }
        }
    }
}
