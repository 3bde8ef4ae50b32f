using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace Torvoto.GraphicsLayers
{
    /// <summary>
    /// Provider for graphics layer changing
    /// </summary>
    internal class GraphicsLayerService : IGraphicsLayerService
    {
        private readonly object _provider;
        private readonly object _context;

        /// <summary>
        /// Creates new instance of <see cref="GraphicsLayerService"/>
        /// </summary>
        /// <param name="graphicsProvider"></param>
        /// <param name="context"></param>
        public GraphicsLayerService(IGraphicsProvider graphicsProvider, DesignContext context)
        {
            if (graphicsProvider == null)
                throw new ArgumentNullException("graphicsProvider");
            if (context == null)
                throw new ArgumentNullException("context");

            _provider = graphicsProvider;
            _context = context;
        }

        /// <summary>
        /// Every drawn item except the design root, so the root never counts toward the stacking
        /// order or neighbour lookups.
        /// </summary>
        private IEnumerable<DesignItem> DesignItems
        {
            get
            {
                return ((IGraphicsProvider)_provider).DesignItems.Where(p => ((DesignContext)_context).RootItem != p);
            }
        }

        /// <summary>
        /// Sets zIndex property for item
        /// </summary>
        /// <param name="item"></param>
        public void SetZIndex(DesignItem item)
        {
            // One above the current maximum puts the item on top; with no other items the maximum
            // is 0, so the item gets 1.
            int index = GetMaxZIndex() + 1;
            item.SetValue(Panel.ZIndexProperty, index);
        }

        /// <summary>
        /// Gets max zIndex
        /// </summary>
        /// <returns></returns>
        public int GetMaxZIndex()
        {
            // Casting to int? makes Max return null on an empty set instead of throwing, and the
            // ?? turns that into 0.
            return DesignItems.Max(t => (int?)t.GetValue(Panel.ZIndexProperty)) ?? 0;
        }

        /// <summary>
        /// Gets min zIndex
        /// </summary>
        /// <returns></returns>
        public int GetMinZIndex()
        {
            return DesignItems.Min(t => (int?)t.GetValue(Panel.ZIndexProperty)) ?? 0;
        }

        /// <summary>
        /// Gets <see cref="DesignItem"/> above specified element
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public DesignItem GetItemAbove(DesignItem target)
        {
            // Items sharing a z-index keep their provider order, so "above" means next in that
            // order. If target is absent, IndexOf gives -1 and the lowest item is returned.
            var items = DesignItems.OrderBy(t => t.GetZIndex()).ToList();
            int index = items.IndexOf(target);
            index = index + 1;

            if (index < items.Count)
                return items[index];

            return null;
        }

        /// <summary>
        /// Gets <see cref="DesignItem"/> below specified element
        /// </summary>
        /// <param name="target"></param>
        /// <returns></returns>
        public DesignItem GetItemBelow(DesignItem target)
        {
            var items = DesignItems.OrderBy(t => t.GetZIndex()).ToList();
            // If target is absent, IndexOf gives -1, index becomes -2 and null is returned.
            int index = items.IndexOf(target);
            index = index - 1;

            if (index >= 0)
                return items[index];

            return null;
        }
    }
}
