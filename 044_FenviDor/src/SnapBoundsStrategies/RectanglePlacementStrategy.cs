namespace SnapBoundsStrategies
{
    using System.Collections.Generic;
    using System.Windows;

    using ICSharpCode.WpfDesign;

    using FenviDor.GraphicsDesigner.Extensions;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using Torvoto.Presentation;

    /// <summary>
    /// Supplies extra snap bounds for rectangle shapes.
    /// </summary>
    internal class RectanglePlacementStrategy : IPlacementStrategy
    {
        /// <summary>
        /// Gets bound of distance to snap to.
        /// </summary>
        /// <param name="designItem">boundary checking object.</param>
        /// <param name="bounds">bound.</param>
        /// <returns>bounds.</returns>
        public IEnumerable<Rect> GetExtraSnapBounds(DesignItem designItem, Rect bounds)
        {
            // Items whose view is not a Rectangle get no extra snap bounds; the sequence is left
            // empty.
            if (designItem.View is Rectangle view)
            {
                var newBounds = view.GetBounds(bounds);
                // Bounds that are empty, or equal to the given bounds within rounding tolerance,
                // add no new snap target, so they are skipped.
                if (!newBounds.IsEmpty && !DoubleUtil.AreClose(newBounds, bounds))
                {
                    yield return newBounds;
                }
            }
        }
    }
}
