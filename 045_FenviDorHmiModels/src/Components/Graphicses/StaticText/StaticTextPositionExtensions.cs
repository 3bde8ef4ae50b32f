/*
 * Translates static-text label positions to the WPF alignment enums and back, and maps a tag
 * position's stored offsets onto a WPF Thickness and back. Each enum mapping pairs three values
 * one to one, and anything else, including Stretch on the WPF side, throws
 * InvalidEnumArgumentException. The model keeps only two numbers, LeftMargin and TopMargin, each
 * measured from whichever edge the matching position names. GetMargin spreads them over four
 * sides, and SetMargin folds the four sides back into two.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using System;
using System.ComponentModel;
using System.Windows;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public static class StaticTextPositionExtensions
    {
        public static HorizontalAlignment GetHorizontalAlignment(this StaticTextLabelLeftRightPosition info)
        {
            switch (info)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    return HorizontalAlignment.Left;

                case StaticTextLabelLeftRightPosition.Center:
                    return HorizontalAlignment.Center;

                case StaticTextLabelLeftRightPosition.Right:
                    return HorizontalAlignment.Right;

                // Values outside the three named members, such as an integer cast to the enum,
                // land here.
                default:
                    throw new InvalidEnumArgumentException("info", (int)info, typeof(StaticTextLabelLeftRightPosition));
            }
        }

        public static StaticTextLabelLeftRightPosition GetHorizontalAlignment(this HorizontalAlignment horizontalAlignment)
        {
            switch (horizontalAlignment)
            {
                case HorizontalAlignment.Left:
                    return StaticTextLabelLeftRightPosition.Left;

                case HorizontalAlignment.Center:
                    return StaticTextLabelLeftRightPosition.Center;

                case HorizontalAlignment.Right:
                    return StaticTextLabelLeftRightPosition.Right;

                // HorizontalAlignment.Stretch has no label counterpart, so it throws as well.
                default:
                    throw new InvalidEnumArgumentException("horizontalAlignment", (int)horizontalAlignment, typeof(HorizontalAlignment));
            }
        }

        public static VerticalAlignment GetVerticalAlignment(this StaticTextLabelTopBottomPosition info)
        {
            switch (info)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    return VerticalAlignment.Top;

                case StaticTextLabelTopBottomPosition.Center:
                    return VerticalAlignment.Center;

                case StaticTextLabelTopBottomPosition.Bottom:
                    return VerticalAlignment.Bottom;

                default:
                    throw new InvalidEnumArgumentException("info", (int)info, typeof(StaticTextLabelTopBottomPosition));
            }
        }

        public static StaticTextLabelTopBottomPosition GetVerticalAlignment(this VerticalAlignment verticalAlignment)
        {
            switch (verticalAlignment)
            {
                case VerticalAlignment.Top:
                    return StaticTextLabelTopBottomPosition.Top;

                case VerticalAlignment.Center:
                    return StaticTextLabelTopBottomPosition.Center;

                case VerticalAlignment.Bottom:
                    return StaticTextLabelTopBottomPosition.Bottom;

                // VerticalAlignment.Stretch has no label counterpart and throws.
                default:
                    throw new InvalidEnumArgumentException("verticalAlignment", (int)verticalAlignment, typeof(VerticalAlignment));
            }
        }

        public static Thickness GetMargin([NotNull] this IStaticTextTagPositionModel position)
        {
            if (position == null)
                throw new ArgumentNullException("position");

            // Sides not named by a position stay 0, and Center leaves both sides of that axis at
            // 0.
            double leftMargin = 0, rightMargin = 0, topMargin = 0, bottomMargin = 0;

            // LeftMargin is the horizontal offset from the chosen edge. Right with LeftMargin 5
            // and Top with TopMargin 3 give Thickness(0, 3, 5, 0).
            switch (position.LeftRightPosition)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    leftMargin = position.LeftMargin;
                    break;

                case StaticTextLabelLeftRightPosition.Right:
                    rightMargin = position.LeftMargin;
                    break;
            }

            switch (position.TopBottomPosition)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    topMargin = position.TopMargin;
                    break;

                case StaticTextLabelTopBottomPosition.Bottom:
                    bottomMargin = position.TopMargin;
                    break;
            }

            // Thickness takes left, top, right and bottom in that order.
            return new Thickness(leftMargin, topMargin, rightMargin, bottomMargin);
        }

        public static void SetMargin([NotNull] this IStaticTextTagPositionModel position, Thickness margin)
        {
            if (position == null)
                throw new ArgumentNullException("position");

            // Only the side named by the current position is read, and the opposite side of margin
            // is ignored. Right with margin (2, 0, 7, 0) stores LeftMargin 7.
            switch (position.LeftRightPosition)
            {
                case StaticTextLabelLeftRightPosition.Left:
                    position.LeftMargin = margin.Left;
                    break;

                case StaticTextLabelLeftRightPosition.Right:
                    position.LeftMargin = margin.Right;
                    break;

                // Center zeroes the stored offset, which matches GetMargin reporting 0 for a
                // centered axis.
                case StaticTextLabelLeftRightPosition.Center:
                    position.LeftMargin = 0;
                    break;
            }

            // A position value outside the three cases matches nothing and leaves TopMargin
            // unchanged; the horizontal switch behaves the same way for LeftMargin.
            switch (position.TopBottomPosition)
            {
                case StaticTextLabelTopBottomPosition.Top:
                    position.TopMargin = margin.Top;
                    break;

                case StaticTextLabelTopBottomPosition.Bottom:
                    position.TopMargin = margin.Bottom;
                    break;

                case StaticTextLabelTopBottomPosition.Center:
                    position.TopMargin = 0;
                    break;
            }
        }
    }
}
