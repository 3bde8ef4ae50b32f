/*
 * Places a resize thumb on the combined bounds of all unlocked design items when more than one is
 * unlocked, and shrinks it to an empty rect otherwise. The thumb's local rect comes from
 * RotationGeometry.Arrange, using the union size and the thumb's own alignment, and is then
 * shifted by the union's origin.
 */
using System;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Controls;
using DesignLayout;

namespace MultipleSelectionAdorners
{
    class MultipleSelectionAdornerPlacement : AdornerPlacement
    {
        public override void Arrange(AdornerPanel panel, UIElement adorner, Size finalSize)
        {
            var services = panel.AdornedDesignItem.Services;
            if (ServiceContainerExtension.GetCoreService(services).HasMultipleUnlocked())
            {
            var items = ServiceContainerExtension.GetRootService(services).GetUnlockedItems();
            // Only a CustomResizeThumb carries the Alignment used below, so any other adorner
            // throws.
            CustomResizeThumb thumb = adorner as CustomResizeThumb;
            if (null == thumb)
            {
                throw new ArgumentNullException("thumb");
            }
            try
            {
                Rect rect = LayoutExtensions.GetUnionBounds(items);
                Rect rectThumb;
                rectThumb = MatrixFactory.RotationGeometry.Arrange(
                    rect.Size, 12, 12, 2, 2, thumb.Alignment.Horizontal, thumb.Alignment.Vertical);
                // Adding the union's origin moves the local rect into panel space; for example, a
                // union at (100, 50) and a local rect at (10, 0) give (110, 50).
                rectThumb.X += rect.X;
                rectThumb.Y += rect.Y;
                adorner.Arrange(rectThumb);
                return;
            }
            catch (Exception ex)
            {
                // On failure the error is logged and the thumb gets a zero rect, so the arrange
                // pass still finishes.
                FenviDor.Services.Fs.LoggingService.Error("MultipleSelection Arrange Fail." + ex);
                adorner.Arrange(new Rect(0, 0, 0, 0));
            }
            }
            else
            {
                adorner.Arrange(new Rect(0, 0, 0, 0));
            }
        }
    }
}
