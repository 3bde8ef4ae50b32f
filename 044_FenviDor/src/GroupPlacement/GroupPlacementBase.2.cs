/*
 * Grows placement bounds by an offset from the subclass's ComputeOffset, but treats group items
 * apart. Group items keep their bounds in ComputeGroupBounds and are queued in toRemove.
 * TryPlaceItems then resizes each queued group item by its own offset through an ElementPlacer
 * started at BottomRight. toRemove only exists after InitializeState runs.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using System.Windows;

namespace GroupPlacement
{
    abstract class GroupPlacementBase : PlacementOperation
    {
        IList<PlacementInformation> toRemove;
        /// <summary>
        /// X is added to the width and Y to the height; a zero vector leaves the item's size
        /// unchanged.
        /// </summary>
        protected abstract Vector ComputeOffset (PlacementInformation info);

        protected GroupPlacementBase (ICollection<DesignItem> selectedItems) : base (selectedItems)
        {
        }

        protected GroupPlacementBase (DesignItem selectedItem) : base (selectedItem)
        {
        }

        protected sealed override Rect ComputeGroupBounds (PlacementInformation info)
        {
            if (info.Item.IsGroupItem ())
            {
                toRemove.Add (info);
                return info.Bounds;
            }
            Vector delta = ComputeOffset (info);
            if (DoubleUtil.IsZero (delta))
                return info.Bounds;
            // Location is kept and only the size changes, e.g. a 100x50 rect with delta (20,-10)
            // becomes 120x40.
            var rect = new Rect (info.Bounds.Location, info.Bounds.Size);
            rect.Width += delta.X;
            rect.Height += delta.Y;
            return rect;
        }

        protected sealed override void InitializeState ()
        {
            base.InitializeState ();
            toRemove = new List<PlacementInformation> ();
        }

        protected sealed override bool TryPlaceItems ()
        {
            bool someChange = false;

            foreach (var info in toRemove)
            {
                Vector delta = ComputeOffset (info);
                if (DoubleUtil.IsZero (delta))
                    continue;

                var di = (DesignItem)info.Item;
                var sizingAdorner = new ElementPlacer (di);
                sizingAdorner.Start (PlacementAlignment.BottomRight);
                sizingAdorner.Resize (delta);
                sizingAdorner.Commit ();

                someChange = true;
            }

            return someChange;
        }
    }
}
