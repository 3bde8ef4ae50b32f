/*
 * Places the 16x16 rotate handle on one of nine points around the adorned item, chosen by the
 * item's rotate position setting; group items are skipped. GetYPoint yields the horizontal
 * coordinate from the effective width, and GetXPoint the vertical one from the effective height.
 * Each offsets by -8 so the handle's centre lands on the chosen left, centre or right and top,
 * centre or bottom point.
 */
using AdornerLayouts;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using System.Windows;
using ICSharpCode.WpfDesign.Adorners;

namespace RotateHandleLayout
{
    internal class RotateHandleLayout2 : RotatePlacementBase
    {
        protected override void DoArrange(AdornerPanel panel, UIElement elem, Size finalSize)
        {
            var designItem = panel.AdornedDesignItem;
            // Returning before Arrange means no rect is set for the handle of a group item.
            if (designItem.IsGroupItem())
                return;

            var width = DesignItemExtension.GetEffectiveWidth(designItem);
            var height = DesignItemExtension.GetEffectiveHeight(designItem);
            var positionType = DesignItemExtension.GetRotatePosition(designItem);
            // Example: width 100 with RightTop gives x = -8 + 100 = 92, so the 16-wide handle
            // spans 92 to 108, centred on the right edge.
            var x = GetYPoint(width, positionType, -8);

            double y = GetXPoint(height, positionType, -8);

            elem.Arrange(new Rect(x, y, 16, 16));
        }

        private static double GetYPoint(double thumbWidth, RotatePositionType positionType, double point)
        {
            switch (positionType)
            {
                // Any value not listed falls back to the horizontal centre, as CenterTop and
                // CenterBottom do.
                default:
                case RotatePositionType.CenterTop:
                case RotatePositionType.CenterBottom:
                    return point + thumbWidth / 2;

                case RotatePositionType.RightTop:
                case RotatePositionType.RightCenter:
                case RotatePositionType.RightBottom:
                    return point + thumbWidth;

                case RotatePositionType.LeftTop:
                case RotatePositionType.LeftCenter:
                case RotatePositionType.LeftBottom:
                    return point;
            }
        }

        private static double GetXPoint(double thumbWidth, RotatePositionType positionType, double pont)
        {
            switch (positionType)
            {
                case RotatePositionType.LeftTop:
                case RotatePositionType.CenterTop:
                case RotatePositionType.RightTop:
                    return pont;
                // Any value not listed falls back to the vertical centre, e.g. height 40 gives y =
                // -8 + 20 = 12.
                default:
                case RotatePositionType.RightCenter:
                case RotatePositionType.LeftCenter:
                    return pont + thumbWidth / 2;
                case RotatePositionType.LeftBottom:
                case RotatePositionType.RightBottom:
                case RotatePositionType.CenterBottom:
                    return pont + thumbWidth;
            }
        }
    }
}
