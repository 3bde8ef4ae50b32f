/*
 * Positions the 16×16 rotate glyph on a design item that is not a group, centring it on one of
 * nine points of the item's box: the corners, the edge midpoints or the centre. DoArrange reads
 * the item's effective size and its rotate position, then the two static helpers turn that
 * position into a left and a top origin. Both helpers get -8 as their offset, half the glyph's
 * size, so the point they select ends up in the middle of the glyph.
 */
namespace GroupArrangeAdorners
{
    #region Using Directives

    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Adorners;

    using System.Windows;

    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation;
    using FenviDor.GraphicsDesigner.Presentation.Media;
    using System.Windows.Controls;

    using RotatedAdornerPlacements;

    #endregion

    /// <summary>
    /// Places the rotate glyph of an item that is not a group, according to its rotate position.
    /// </summary>
    internal class GroupItemArranger : RotatedAdornerPlacement
    {
        /// <summary>
        /// 有旋转组件时，定位所需的方向
        /// </summary>
        /// <param name="adornerPanel"></param>
        /// <param name="child"></param>
        /// <param name="finalSize"></param>
        protected override void DoArrange(AdornerPanel adornerPanel, UIElement child, Size finalSize)
        {
            var item = adornerPanel.AdornedDesignItem;

            // Group items are skipped, so this arranger never calls Arrange on their child.
            if (!item.IsGroupItem())
            {
                double width = DesignItemExtension.GetEffectiveWidth(item);
                double height = DesignItemExtension.GetEffectiveHeight(item);
                RotatePositionType rotateDirection = DesignItemExtension.GetRotatePosition(item);

                // Example: width 100, height 40, RightCenter gives left 100-8=92 and top 20-8=12,
                // so the rect (92,12,16,16) is centred on (100,20).
                var rectLeft = GetOriginLeft(width, rotateDirection, -8);
                var rectTop = GetOriginTop(height, rotateDirection, -8);

                // The 16×16 size must stay twice the -8 offset above, or the glyph will no longer
                // be centred on its point.
                child.Arrange(new Rect(rectLeft, rectTop, 16, 16));
            }
        }

        /// <summary>
        /// The column is picked by the horizontal half of the position: 0, width/2 or width, plus
        /// the offset passed in.
        /// </summary>
        private static double GetOriginLeft(double width, RotatePositionType direction, double glyphWidth)
        {
            double positionX;

            switch (direction)
            {
                case RotatePositionType.LeftTop:
                case RotatePositionType.LeftCenter:
                case RotatePositionType.LeftBottom: positionX = glyphWidth; break;
                case RotatePositionType.CenterTop:
                case RotatePositionType.Center:
                case RotatePositionType.CenterBottom: positionX = width / 2 + glyphWidth; break;
                case RotatePositionType.RightTop:
                case RotatePositionType.RightCenter:
                case RotatePositionType.RightBottom: positionX = width + glyphWidth; break;
                // Positions not listed here leave the glyph's top-left corner at 0 instead of
                // centring it.
                default: positionX = 0; break;
            }

            return positionX;
        }

        /// <summary>
        /// Mirrors GetOriginLeft on the vertical axis: the row is 0, height/2 or height, plus the
        /// same offset.
        /// </summary>
        private static double GetOriginTop(double height, RotatePositionType direction, double glyphWidth)
        {
            double positionY;

            switch (direction)
            {
                case RotatePositionType.LeftTop:
                case RotatePositionType.CenterTop:
                case RotatePositionType.RightTop: positionY = glyphWidth; break;

                case RotatePositionType.LeftCenter:
                case RotatePositionType.Center:
                case RotatePositionType.RightCenter: positionY = height / 2 + glyphWidth; break;

                case RotatePositionType.LeftBottom:
                case RotatePositionType.CenterBottom:
                case RotatePositionType.RightBottom: positionY = height + glyphWidth; break;

                default: positionY = 0; break;
            }

            return positionY;
        }
    }
}
