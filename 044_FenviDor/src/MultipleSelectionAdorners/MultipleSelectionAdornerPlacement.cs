/*
 * Places a resize thumb around the union bounds of all selected design items when more than one
 * unlocked item is selected. Otherwise, or when layout throws, the thumb is arranged into an empty
 * rectangle.
 */
using System;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign.Extensions;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Tools;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Controls;
using MatrixHelpers;

namespace MultipleSelectionAdorners
{
    class MultipleSelectionAdornerPlacement : AdornerPlacement
    {
        public override void Arrange(AdornerPanel panel, UIElement adorner, Size adornerSize)
        {
            ServiceContainer services = panel.AdornedDesignItem.Services;
            // With one or no unlocked item selected, the thumb gets a zero-size rectangle, so it
            // takes no space and shows nothing.
            if (!ServiceContainerExtension.GetCoreService(services).HasMultipleUnlocked())
            {
                adorner.Arrange(new Rect(0, 0, 0, 0));
                return;
            }

            ICollection<DesignItem> selectedItems = ServiceContainerExtension.GetRootService(services).GetSelectedItems();

            CustomResizeThumb thumb = adorner as CustomResizeThumb;
            // The Alignment used below exists only on CustomResizeThumb.
            if (thumb == null) throw new ArgumentNullException("thumb");

            try
            {
                Rect ribbonRect = DesignLayout.LayoutExtensions.GetUnionBounds(selectedItems);

                // The thumb's rectangle is computed from the selection's size and the thumb's
                // horizontal and vertical alignment. It is then shifted by the union's origin into
                // panel coordinates.
                Rect parentRect = RotationHelper.CalculateArrangeRect(ribbonRect.Size, 12.0d, 12.0d, 2.0d, 2.0d,
                    thumb.Alignment.Horizontal, thumb.Alignment.Vertical);

                parentRect.X += ribbonRect.X;
                parentRect.Y += ribbonRect.Y;

                adorner.Arrange(parentRect);
            }
            catch (Exception ex)
            {
                FenviDor.Services.Fs.LoggingService.Error("MultipleSelection Arrange Fail." + ex.ToString());
                // The error is logged and the thumb is collapsed rather than letting the exception
                // leave Arrange.
                adorner.Arrange(new Rect(0, 0, 0, 0));
            }
        }
    }
}
