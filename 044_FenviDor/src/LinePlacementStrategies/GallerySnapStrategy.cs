/*
 * Adds at most one extra snap rectangle during placement. GallerySnapStrategy takes it from the
 * GalleryViewer of a Switch view, and RectangleSnapStrategy takes it from a Rectangle view's own
 * GetBounds. Each works out a candidate from the current bounds and yields it only when it is
 * non-empty and not close to those bounds, so each result holds either no rect or one.
 */
using System.Collections.Generic;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner.Extensions;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using Rectangle = FenviDor.GraphicsDesigner.Presentation.Shapes.Rectangle;

namespace LinePlacementStrategies {
	class GallerySnapStrategy : IPlacementStrategy {
		#region IPlacementStrategy Members

		public IEnumerable<System.Windows.Rect> GetExtraSnapBounds(ICSharpCode.WpfDesign.DesignItem designItem, System.Windows.Rect bounds)
		{
		    var resizeRectangle = designItem.View as Switch;

		    // Without a gallery viewer, nothing is yielded.
		    if (resizeRectangle.GalleryViewer != null)
			{
                var rect = resizeRectangle.GalleryViewer.GetBounds(bounds);

                if (!rect.IsEmpty && !DoubleUtil.AreClose(rect, bounds))
                {
                    yield return rect;
                }
            }
		}

		#endregion
	}
}

namespace PlacementStrategies {
	class RectangleSnapStrategy : IPlacementStrategy {
		#region IPlacementStrategy Members

		public IEnumerable<System.Windows.Rect> GetExtraSnapBounds(ICSharpCode.WpfDesign.DesignItem designItem, System.Windows.Rect bounds)
		{
		    var resizeRectangle = designItem.View as Rectangle;

			var rect = resizeRectangle.GetBounds(bounds);

			if (!rect.IsEmpty && !DoubleUtil.AreClose(rect, bounds))
			{
				yield return rect;
			}
		}

		#endregion
	}
}
