/*
 * Places the width and height readouts next to an adorned element. The width readout gets a
 * 22-unit strip 10 units below the element, and the height readout gets a 22-unit strip 10 units
 * to its right. Each readout gets the design item's matrix, shifted so that it acts in the
 * element's coordinates.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Xaml;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Extensions;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.GraphicsDesigner;
namespace DisplayAdorners
{
    internal class SizeDisplayArranger : DwdBjjRAZU66pm7R01W.AdornerArranger
    {
        protected override void DoArrange(AdornerPanel panel, UIElement adorner, Size adornedSize)
        {
            FrameworkElement element = panel.AdornedElement as FrameworkElement;
            // Adorned elements that are not FrameworkElements leave the readout unarranged.
            if (element == null)
            {
                return;
            }
            Matrix matrix = DesignItemExtension.ekD0SSFBV(panel.AdornedDesignItem);
            if (adorner is WidthDisplay)
            {
                Matrix widthMatrix = matrix;
                // For a height of 50, a local point is shifted down 60, transformed by the item
                // matrix, then shifted back up 60.
                widthMatrix.TranslatePrepend(0, 10 + element.ActualHeight);
                widthMatrix.Translate(0, -(10 + element.ActualHeight));
                adorner.RenderTransform = new MatrixTransform(widthMatrix);
                adorner.Arrange(new Rect(0, adornedSize.Height + 10, adornedSize.Width, 22));
            }
            else if (adorner is HeightDisplay)
            {
                Matrix heightMatrix = matrix;
                heightMatrix.TranslatePrepend(10 + element.ActualWidth, 0);
                heightMatrix.Translate(-(10 + element.ActualWidth), 0);
                adorner.RenderTransform = new MatrixTransform(heightMatrix);
                adorner.Arrange(new Rect(adornedSize.Width + 10, 0, 22, adornedSize.Height));
            }
        }
    }
}
