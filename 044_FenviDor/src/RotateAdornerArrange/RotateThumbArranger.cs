namespace RotateAdornerArrange
{
    using System.Windows;
    using System.Windows.Controls;

    using ICSharpCode.WpfDesign.Adorners;

    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Media;

    /// <summary>
    /// Arranges the rotate thumb around the adorned element.
    /// </summary>
    internal class RotateThumbArranger : BarResizeThumbExtensionBase
    {
        #region Protected Methods

        /// <summary>
        /// Arranges the thumb.
        /// </summary>
        /// <param name="adornerPanel">The adorner panel.</param>
        /// <param name="thumb">The thumb element.</param>
        /// <param name="size">The available size.</param>
        protected override void DoArrange(AdornerPanel adornerPanel, UIElement thumb, Size size)
        {
            // a group item leaves the thumb unarranged.
            if (adornerPanel.AdornedDesignItem.IsGroupItem())
            {
                // Group items return before any arrange call, so the thumb keeps whatever layout
                // it last had.
                return;
            }

            // Width and height come from the design item, not the thumb, so the thumb tracks the
            // element's own size.
            var itemWidth = adornerPanel.AdornedDesignItem.GetWidth();
            var itemHeight = adornerPanel.AdornedDesignItem.GetHeight();
            var itemPosition = adornerPanel.AdornedDesignItem.GetRotatePosition();

            // The offset of -8 is half the 16-unit thumb, which centres the thumb on the chosen
            // anchor point. For a 100 by 40 item at BottomRight the thumb rect is (92, 32, 16,
            // 16), centred on (100, 40).
            var left = GetLeft(itemWidth, itemPosition, -8);
            var top = GetTop(itemHeight, itemPosition, -8);
            // Changing the thumb size here also needs the -8 offsets above changed to stay
            // centred.
            thumb.Arrange(new Rect(left, top, 16, 16));
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Gets the top of the thumb.
        /// </summary>
        /// <param name="itemHeight">The height of element.</param>
        /// <param name="position">The rotate position.</param>
        /// <param name="offset">The offset of the thumb.</param>
        /// <returns>The top value.</returns>
        private static double GetTop(double itemHeight, RotatePositionType position, double offset)
        {
            double top;
            // Top, TopCenter and TopRight share the top edge, Bottom values the bottom edge, and
            // Center, CenterLeft and CenterRight the vertical middle. For height 40 these give -8,
            // 32 and 12.
            switch (position)
            {
                case RotatePositionType.LeftTop:
                case RotatePositionType.CenterTop:
                case RotatePositionType.RightTop:
                    top = offset;
                    break;
                case RotatePositionType.LeftBottom:
                case RotatePositionType.CenterBottom:
                case RotatePositionType.RightBottom:
                    top = offset + itemHeight;
                    break;
                case RotatePositionType.Center:
                case RotatePositionType.LeftCenter:
                case RotatePositionType.RightCenter:
                    top = offset + (itemHeight / 2.0);
                    break;
                // An unlisted position puts the top at 0 without the offset, so the thumb is not
                // centred there.
                default:
                    top = 0;
                    break;
            }

            return top;
        }

        /// <summary>
        /// Gets the left of the thumb.
        /// </summary>
        /// <param name="itemWidth">The width of element.</param>
        /// <param name="position">The rotate position.</param>
        /// <param name="offset">The offset of the thumb.</param>
        /// <returns>The left value.</returns>
        private static double GetLeft(double itemWidth, RotatePositionType position, double offset)
        {
            // This mirrors GetTop on the horizontal axis. Left, CenterLeft and BottomLeft use the
            // left edge, and for width 100 the three groups give -8, 92 and 42.
            switch (position)
            {
                case RotatePositionType.LeftTop:
                case RotatePositionType.LeftCenter:
                case RotatePositionType.LeftBottom:
                    return offset;
                case RotatePositionType.RightTop:
                case RotatePositionType.RightCenter:
                case RotatePositionType.RightBottom:
                    return offset + itemWidth;
                case RotatePositionType.Center:
                case RotatePositionType.CenterTop:
                case RotatePositionType.CenterBottom:
                    return offset + (itemWidth / 2.0);
                // An unlisted position returns 0 with no offset, as in GetTop.
                default:
                    return 0;
            }
        }

        #endregion
    }
}
