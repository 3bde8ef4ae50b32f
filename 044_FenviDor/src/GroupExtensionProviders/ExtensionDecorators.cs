/*
 * Holds a base provider that binds adorners to the group-selection extension server, and one
 * provider built on it. That provider outlines the extended item with a non-interactive 3-pixel
 * rectangle that follows the item's rotation and offset transform.
 */
namespace GroupExtensionProviders
{
    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Extensions;

    using GroupSelectionServers;

    /// <summary>
    /// Providers deriving from this base are applied and removed by GroupSelectionExtensionServer,
    /// so they follow group selection instead of the normal designer selection.
    /// </summary>
    [ExtensionServer(typeof(GroupSelectionExtensionServer))]
    internal abstract class GroupAdornerProviderBase : AdornerProvider { }
}

namespace GroupEditRectExtensions
{
    #region Using Directives

    using ICSharpCode.WpfDesign.Adorners;
    using ICSharpCode.WpfDesign.Extensions;

    using System.Windows;

    using System.Windows.Shapes;
    using System.Windows.Media;
    using FenviDor.GraphicsDesigner.Controls;

    using GroupExtensionProviders;

    #endregion

    /// <summary>
    /// GroupEditRectAdornerProvider
    /// </summary>
    [ExtensionFor(typeof(UIElement))]
    internal class GroupEditRectAdornerProvider : GroupAdornerProviderBase
    {
        /// <summary>
        /// The rectangle is stretched to the item and then grown by 3 on every side (offset -3,
        /// size +6), so its 3-pixel stroke lies just outside the item's edges.
        /// </summary>
        protected override void OnInitialized()
        {
            base.OnInitialized();

            Rectangle rectangle = new Rectangle();
            Transform transform;

            rectangle.SnapsToDevicePixels = true;
            rectangle.StrokeThickness = 3;
            // Not hit-testable, so mouse input passes through the outline to the item underneath.
            rectangle.IsHitTestVisible = false;
            rectangle.Stroke = rectangle.FindResource(CustomResources.GroupEditRectBrushKey) as Brush;

            var placement = new RelativePlacement(HorizontalAlignment.Stretch, VerticalAlignment.Stretch);
            placement.XOffset = -3;
            placement.YOffset = -3;
            placement.WidthOffset = 6;
            placement.HeightOffset = 6;

            var matrix = MatrixFactory.RotationGeometry.GetOffsetPositionTransform(this.ExtendedItem);
            // Prepending -4,-4 and appending +4,+4 applies the item's matrix about the point (4,4)
            // of the rectangle instead of about its origin.
            matrix.TranslatePrepend(-4, -4);
            matrix.Translate(4, 4);

            transform = new MatrixTransform(matrix);

            rectangle.RenderTransform = transform;

            this.AddAdorners(placement, rectangle);
        }
    }
}
