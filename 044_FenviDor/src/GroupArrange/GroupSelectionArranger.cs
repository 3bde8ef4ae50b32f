/*
 * Pins an adorner as a 16×16 box at the item's top-left corner. For items that are not groups, it
 * also applies the item's transform matrix, so the box follows rotation.
 */
namespace GroupArrange
{
    using System.Windows;
    using FenviDor.GraphicsDesigner;
    using ICSharpCode.WpfDesign.Adorners;
    using System.Windows.Media;
    using RotatedAdornerPlacements;

    internal class GroupSelectionArranger : RotatedAdornerPlacement
    {
        // Methods
        protected override void DoArrange(AdornerPanel panel, UIElement adornerElement, Size finalSize)
        {
            if (!DesignItemExtension.IsGroupItem(panel.AdornedDesignItem))
            {
                adornerElement.RenderTransform = new MatrixTransform(DesignItemExtension.GetTransformMatrix(panel.AdornedDesignItem));
            }
            adornerElement.Arrange(new Rect(0.0, 0.0, 16.0, 16.0));
        }
    }
}
