/*
 * Converts between the tag alignment enums and WPF's HorizontalAlignment and VerticalAlignment,
 * and between a pair of tag position models and a WPF Thickness. The adapters use these to present
 * stored tag positions as WPF layout values. A tag position keeps one margin distance per axis,
 * measured from its aligned edge. GetMargin spreads that distance onto the matching Thickness
 * side, and SetMargin reads it back from that side.
 */
using System;
using System.Windows;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart
{
    public static class TagTextModelExtension
    {
        /// <summary>
        /// Maps Left, Right and Center one to one. Any other value throws
        /// InvalidOperationException, and the message includes that value.
        /// </summary>
        public static HorizontalAlignment GetHorizontalAlignment(this TagHorizontalAlignmentType info)
        {
            switch (info)
            {
                case TagHorizontalAlignmentType.Left:
                    return HorizontalAlignment.Left;

                case TagHorizontalAlignmentType.Right:
                    return HorizontalAlignment.Right;

                case TagHorizontalAlignmentType.Center:
                    return HorizontalAlignment.Center;

                default:
                    throw new InvalidOperationException("不支持的TagHorizontalPositionInfo：" + info);
            }
        }

        /// <summary>
        /// WPF's Stretch, and any other value outside Left, Center and Right, reaches the default
        /// branch and throws InvalidOperationException.
        /// </summary>
        public static TagHorizontalAlignmentType GetTagHorizontalAlignmentType(this HorizontalAlignment type)
        {
            switch (type)
            {
                case HorizontalAlignment.Left:
                    return TagHorizontalAlignmentType.Left;

                case HorizontalAlignment.Center:
                    return TagHorizontalAlignmentType.Center;

                case HorizontalAlignment.Right:
                    return TagHorizontalAlignmentType.Right;

                default:
                    throw new InvalidOperationException("不支持的HorizontalAlignment");
            }
        }

        /// <summary>
        /// Maps Top, Bottom and Center one to one. Any other value throws
        /// InvalidOperationException.
        /// </summary>
        public static VerticalAlignment GetVerticalAlignment(this TagVerticalAlignmentType info)
        {
            switch (info)
            {
                case TagVerticalAlignmentType.Bottom:
                    return VerticalAlignment.Bottom;

                case TagVerticalAlignmentType.Top:
                    return VerticalAlignment.Top;

                case TagVerticalAlignmentType.Center:
                    return VerticalAlignment.Center;

                default:
                    throw new InvalidOperationException("不支持的TagVerticalAlignmentType：" + info);
            }
        }

        /// <summary>
        /// As in the horizontal case, VerticalAlignment.Stretch has no tag equivalent and throws.
        /// </summary>
        public static TagVerticalAlignmentType GetTagVerticalAlignmentType(this VerticalAlignment type)
        {
            switch (type)
            {
                case VerticalAlignment.Top:
                    return TagVerticalAlignmentType.Top;

                case VerticalAlignment.Center:
                    return TagVerticalAlignmentType.Center;

                case VerticalAlignment.Bottom:
                    return TagVerticalAlignmentType.Bottom;

                default:
                    throw new InvalidOperationException("不支持的VerticalAlignment");
            }
        }

        /// <summary>
        /// Either argument may be null, and its axis then contributes zeros. Center also
        /// contributes zeros, and an alignment outside the listed cases falls through the switch
        /// with no effect. For example, Left with Margin 5 and Bottom with Margin 3 gives
        /// Thickness(5, 0, 0, 3).
        /// </summary>
        public static Thickness GetMargin(this ITagHorizontalPositionModel horizontal, ITagVerticalPositionModel vertical)
        {
            double left = 0;
            double right = 0;
            double top = 0;
            double bottom = 0;

            if (horizontal != null)
            {
                switch (horizontal.TagHorizontalAlignmentType)
                {
                    case TagHorizontalAlignmentType.Left:
                        left = horizontal.Margin;
                        break;

                    case TagHorizontalAlignmentType.Right:
                        right = horizontal.Margin;
                        break;

                    case TagHorizontalAlignmentType.Center:
                        break;
                }
            }

            if (vertical != null)
            {
                switch (vertical.TagVerticalAlignmentType)
                {
                    case TagVerticalAlignmentType.Top:
                        top = vertical.Margin;
                        break;

                    case TagVerticalAlignmentType.Bottom:
                        bottom = vertical.Margin;
                        break;

                    case TagVerticalAlignmentType.Center:
                        break;
                }
            }

            // Thickness takes the sides in the order left, top, right, bottom, not left, right,
            // top, bottom.
            return new Thickness(left, top, right, bottom);
        }

        /// <summary>
        /// Only the Thickness side that matches each alignment is kept, and the other sides are
        /// dropped. For example, with Right alignment and a margin of (5, 1, 2, 3), the horizontal
        /// Margin becomes 2. Center stores 0, so GetMargin followed by SetMargin leaves the values
        /// as they were.
        /// </summary>
        public static void SetMargin(this ITagHorizontalPositionModel horizontal, ITagVerticalPositionModel vertical, Thickness margin)
        {
            if (horizontal != null)
            {
                switch (horizontal.TagHorizontalAlignmentType)
                {
                    case TagHorizontalAlignmentType.Left:
                        horizontal.Margin = margin.Left;
                        break;

                    case TagHorizontalAlignmentType.Right:
                        horizontal.Margin = margin.Right;
                        break;

                    case TagHorizontalAlignmentType.Center:
                        horizontal.Margin = 0;
                        break;
                }
            }

            if (vertical != null)
            {
                switch (vertical.TagVerticalAlignmentType)
                {
                    case TagVerticalAlignmentType.Top:
                        vertical.Margin = margin.Top;
                        break;

                    case TagVerticalAlignmentType.Bottom:
                        vertical.Margin = margin.Bottom;
                        break;

                    case TagVerticalAlignmentType.Center:
                        vertical.Margin = 0;
                        break;
                }
            }
        }

    }
}
