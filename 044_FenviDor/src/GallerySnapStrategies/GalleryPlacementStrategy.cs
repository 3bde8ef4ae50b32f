namespace GallerySnapStrategies
{
    using System.Collections.Generic;
    using System.Windows;

    using ICSharpCode.WpfDesign;

    using FenviDor.GraphicsDesigner.Extensions;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using Torvoto.Presentation;

    /// <summary>
    /// Supplies extra snap bounds for switches shown through a gallery viewer.
    /// </summary>
    internal class GalleryPlacementStrategy : IPlacementStrategy
    {
        /// <summary>
        /// Gets bound of distance to snap to.
        /// </summary>
        /// <param name="designItem">boundary checking object.</param>
        /// <param name="bounds">bound.</param>
        /// <returns>bounds.</returns>
        public IEnumerable<Rect> GetExtraSnapBounds(DesignItem designItem, Rect bounds)
        {
            // Both a Switch view and a GalleryViewer on it are required; otherwise the sequence is
            // left empty.
            if (designItem.View is Switch textBlock && textBlock.GalleryViewer is GalleryViewer view)
            {
                var newBounds = view.GetBounds(bounds);
                // Empty bounds, or bounds matching the given ones within rounding tolerance, would
                // only repeat an existing snap target, so they are skipped.
                if (!newBounds.IsEmpty && !DoubleUtil.AreClose(newBounds, bounds))
                {
                    yield return newBounds;
                }
            }
        }
    }
}
