/*
 * Translates between the numeric-char alignment enums and WPF's HorizontalAlignment and
 * VerticalAlignment, and between one stored margin per axis and a WPF Thickness. Two getter and
 * setter pairs do the margin work, one pair for NumericCharFontPropertyInfo and one for
 * NewFontPostionData. Each reads the current alignment first and lets it decide which Thickness
 * side carries the stored margin. For Left, Right, Top and Bottom, feeding a getter's Thickness
 * back to the matching setter leaves the stored margins unchanged, while Center always yields and
 * stores zero. Alignment must therefore be set before a margin is written, because the setter
 * reads it to pick the side.
 */
using System;
using System.Windows;
using FenviDor.Components;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Font;

namespace NumericCharLayout
{
    /// <summary>
    /// Holds no state; every member works only on its argument, so calls can be made in any order
    /// except the alignment-before-margin order noted above.
    /// </summary>
    internal static class NumericCharLayoutExtensions
    {
        #region 从NumericCharHorizontalAlignmentType转换到HorizontalAlignment

        /// <summary>
        /// Maps each of the three numeric-char horizontal values to the WPF value of the same name;
        /// any other value, such as an undefined integer cast to the enum, falls to the default
        /// branch and throws InvalidOperationException naming that value.
        /// </summary>
        public static HorizontalAlignment ToWpfHorizontalAlignment(
     this NumericCharHorizontalAlignmentType alignment)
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

        #endregion 从NumericCharHorizontalAlignmentType转换到HorizontalAlignment

        #region 从HorizontalAlignment转换到NumericCharHorizontalAlignmentType

        /// <summary>
        /// Inverse of ToWpfHorizontalAlignment; HorizontalAlignment.Stretch has no counterpart, so
        /// it reaches the default branch and throws InvalidOperationException.
        /// </summary>
        public static NumericCharHorizontalAlignmentType ToNumericCharHorizontalAlignment(
     this HorizontalAlignment alignment)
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

        #endregion 从HorizontalAlignment转换到NumericCharHorizontalAlignmentType

        #region 从NumericCharVerticalAlignmentType转换到VerticalAlignment

        /// <summary>
        /// Maps Top, Center and Bottom one to one onto WPF; an undefined value throws
        /// InvalidOperationException instead of picking a fallback.
        /// </summary>
        public static VerticalAlignment ToWpfVerticalAlignment(
            this NumericCharVerticalAlignmentType alignment)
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

        #endregion 从NumericCharVerticalAlignmentType转换到VerticalAlignment

        #region 从VerticalAlignment转换到NumericCharVerticalAlignmentType

        /// <summary>
        /// Inverse of ToWpfVerticalAlignment; VerticalAlignment.Stretch has no counterpart and
        /// throws InvalidOperationException.
        /// </summary>
        public static NumericCharVerticalAlignmentType ToNumericCharVerticalAlignment(
            this VerticalAlignment alignment)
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

        #endregion 从VerticalAlignment转换到NumericCharVerticalAlignmentType

        #region 获取数值字体的边距信息

        /// <summary>
        /// Builds a Thickness in which only the side the text is anchored to carries the stored
        /// margin and the opposite side is zero. Example: horizontal Right with Margin 12 and
        /// vertical Top with Margin 5 gives Thickness(0, 5, 12, 0). A source of another type throws
        /// InvalidCastException, and a null source fails with NullReferenceException when its
        /// members are read.
        /// </summary>
        public static Thickness GetFontPropertyMargin(this object source)
        {
            NumericCharFontPropertyInfo info = (NumericCharFontPropertyInfo)source;
            double left = 0.0;
            double right = 0.0;
            double top = 0.0;
            double bottom = 0.0;
            // Both alignments are read before any branch, so the horizontal and vertical choices
            // are made independently of each other.
            NumericCharHorizontalAlignmentType horizontalAlignmentType = info.NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType;
            NumericCharVerticalAlignmentType verticalAlignmentType = info.NumericCharVerticalPosition.NumericCharVerticalAlignmentType;

            //左对齐：左边距不为0，右边距为0
            if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Left)
            {
                left = info.NumericCharHorizontalPosition.Margin;
                right = 0.0;
            }

            //居中对齐：左右边距都为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Center)
            {
                left = 0.0;
                right = 0.0;
            }

            //右对齐：左边距为0，右边距不为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Right)
            {
                left = 0.0;
                right = info.NumericCharHorizontalPosition.Margin;
            }

            //顶端对齐：上边距不为0，下边距为0
            if (verticalAlignmentType == NumericCharVerticalAlignmentType.Top)
            {
                top = info.NumericCharVerticalPosition.Margin;
                bottom = 0.0;
            }

            //居中对齐：上下边距都为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Center)
            {
                top = 0.0;
                bottom = 0.0;
            }

            //底端对齐：上边距为0，下边距不为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Bottom)
            {
                top = 0.0;
                bottom = info.NumericCharVerticalPosition.Margin;
            }
            // Thickness takes left, top, right, bottom in that order. An alignment that matched
            // none of the branches leaves both sides of that axis at zero rather than throwing,
            // unlike the enum conversions above.
            return new Thickness(left, top, right, bottom);
        }

        #endregion 获取数值字体的边距信息

        #region 获取位置控件的边距信息

        /// <summary>
        /// Same side selection as GetFontPropertyMargin, but reading HorizontalMargin and
        /// VerticalMargin straight from NewFontPostionData. Example: Left with HorizontalMargin 3
        /// and Bottom with VerticalMargin 4 gives Thickness(3, 0, 0, 4).
        /// </summary>
        public static Thickness GetFontPositionMargin(this object source)
        {
            NewFontPostionData data = (NewFontPostionData)source;
            double left = 0.0;
            double right = 0.0;
            double top = 0.0;
            double bottom = 0.0;
            NumericCharHorizontalAlignmentType horizontalAlignmentType = data.HorizontalAlignmentType;
            NumericCharVerticalAlignmentType verticalAlignmentType = data.VerticalAlignmentType;

            //左对齐：左边距不为0，右边距为0
            if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Left)
            {
                left = data.HorizontalMargin;
                right = 0.0;
            }

            //居中对齐：左右边距都为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Center)
            {
                left = 0.0;
                right = 0.0;
            }

            //右对齐：左边距为0，右边距不为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Right)
            {
                left = 0.0;
                right = data.HorizontalMargin;
            }

            //顶端对齐：上边距不为0，下边距为0
            if (verticalAlignmentType == NumericCharVerticalAlignmentType.Top)
            {
                top = data.VerticalMargin;
                bottom = 0.0;
            }

            //居中对齐：上下边距都为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Center)
            {
                top = 0.0;
                bottom = 0.0;
            }

            //底端对齐：上边距为0，下边距不为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Bottom)
            {
                top = 0.0;
                bottom = data.VerticalMargin;
            }
            return new Thickness(left, top, right, bottom);
        }

        #endregion 获取位置控件的边距信息

        #region 设置数值字体的边距信息

        /// <summary>
        /// Writes back only the side chosen by the current alignment; the opposite side of the
        /// Thickness is ignored. Example: horizontal Right with Thickness(5, 0, 8, 0) stores 8 and
        /// drops 5. An alignment outside the handled values leaves that axis's margin untouched.
        /// </summary>
        public static void SetFontPropertyMargin(this object source, Thickness thickness)
        {
            NumericCharFontPropertyInfo info = (NumericCharFontPropertyInfo)source;
            NumericCharHorizontalAlignmentType horizontalAlignmentType = info.NumericCharHorizontalPosition.NumericCharHorizontalAlignmentType;
            NumericCharVerticalAlignmentType verticalAlignmentType = info.NumericCharVerticalPosition.NumericCharVerticalAlignmentType;

            //左对齐：左边距不为0，右边距为0
            if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Left)
            {
                info.NumericCharHorizontalPosition.Margin = thickness.Left;
            }

            //居中对齐：左右边距都为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Center)
            {
                // Center stores zero whatever the input, so any earlier offset is lost and a later
                // switch to Left or Right starts from 0 until a new Thickness is written.
                info.NumericCharHorizontalPosition.Margin = 0.0;
            }

            //右对齐：左边距不可设置为0，右边距应该使用Right的值
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Right)
            {
                info.NumericCharHorizontalPosition.Margin = thickness.Right;
            }

            //顶端对齐：上边距不为0，下边距为0
            if (verticalAlignmentType == NumericCharVerticalAlignmentType.Top)
            {
                info.NumericCharVerticalPosition.Margin = thickness.Top;
            }

            //居中对齐：上下边距都为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Center)
            {
                // Same reset as the horizontal Center case, so a vertically centred element always
                // reports top and bottom as zero.
                info.NumericCharVerticalPosition.Margin = 0.0;
            }

            //底端对齐：上边距不可为0，下边距应该使用Bottom的值
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Bottom)
            {
                info.NumericCharVerticalPosition.Margin = thickness.Bottom;
            }
        }

        #endregion 设置数值字体的边距信息

        #region 设置位置控件的边距信息

        /// <summary>
        /// Same side selection as SetFontPropertyMargin, but the chosen side is converted with
        /// Convert.ToInt32, which rounds to the nearest integer with ties to even: 2.5 stores 2,
        /// 3.5 stores 4, 7.4 stores 7. A value outside the Int32 range, or NaN, throws
        /// OverflowException before that axis is written. The horizontal write happens first, so a
        /// vertical overflow leaves the horizontal change in place.
        /// </summary>
        public static void SetFontPositionMargin(this object source, Thickness thickness)
        {
            NewFontPostionData data = (NewFontPostionData)source;
            NumericCharHorizontalAlignmentType horizontalAlignmentType = data.HorizontalAlignmentType;
            NumericCharVerticalAlignmentType verticalAlignmentType = data.VerticalAlignmentType;

            //左对齐：左边距不为0，右边距为0
            if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Left)
            {
                data.HorizontalMargin = Convert.ToInt32(thickness.Left);
            }

            //屹中对齐：左右边距都为0
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Center)
            {
                data.HorizontalMargin = 0;
            }

            //右对齐：左边距不可设置为0，右边距应该使用Right的值
            else if (horizontalAlignmentType == NumericCharHorizontalAlignmentType.Right)
            {
                // Right-aligned text reads thickness.Right, matching where GetFontPositionMargin
                // puts the margin, so the round trip keeps the value.
                data.HorizontalMargin = Convert.ToInt32(thickness.Right);
            }

            //顶端对齐：上边距不为0，下边距为0
            if (verticalAlignmentType == NumericCharVerticalAlignmentType.Top)
            {
                data.VerticalMargin = Convert.ToInt32(thickness.Top);
            }

            //居中对齐：上下边距都为0
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Center)
            {
                data.VerticalMargin = 0;
            }

            //底端对齐：上边距不可为0，下边距应该使用Bottom的值
            else if (verticalAlignmentType == NumericCharVerticalAlignmentType.Bottom)
            {
                // Bottom mirrors the Right case: the stored margin comes from thickness.Bottom,
                // and thickness.Top is ignored.
                data.VerticalMargin = Convert.ToInt32(thickness.Bottom);
            }
        }

        #endregion 设置位置控件的边距信息
    }
}
