/*
 * Draws a frame 3 pixels wide, stroked with the brush found under GroupEditRectBrushKey, around
 * each UIElement the group-selection server lets extensions apply to. The frame stretches with the
 * item, grown by 3 pixels on every side, and takes the item's own matrix so it follows its
 * rotation.
 */
using AdornerExtensions;
using FenviDor.GraphicsDesigner.Controls;
using MatrixHelpers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace UIElementAdorners
{
    [ExtensionFor(typeof(UIElement))]
    internal class SelectionFrameAdornerProvider : AdornerProviderBase
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();

            var rectangle = new Rectangle()
            {
                SnapsToDevicePixels = true,
                StrokeThickness = 3,
                IsHitTestVisible = false,
            };

            rectangle.Stroke = rectangle.FindResource(CustomResources.GroupEditRectBrushKey) as Brush;

            // Example: a 100x50 item gets a 106x56 frame whose top-left corner is at (-3,-3).
            AddAdorners(new RelativePlacement(HorizontalAlignment.Stretch, VerticalAlignment.Stretch)
            {
                XOffset = -3,
                YOffset = -3,
                WidthOffset = 6,
                HeightOffset = 6,
            }, rectangle);

            Matrix m = RotationHelper.GetElementMatrix(this.ExtendedItem);
            // Together with TranslatePrepend this shifts by -4, applies the matrix, then shifts
            // back, so its rotation or scale pivots on (4,4) instead of the origin.
            m.Translate(4, 4);
            m.TranslatePrepend(-4, -4);
            rectangle.RenderTransform = new MatrixTransform(m);
        }
    }
}
