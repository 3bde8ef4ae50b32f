/*
 * Manages the stacking order of design items through the Panel.ZIndex attached property, leaving
 * out the context's root item. Maximum and minimum are computed over the non-root items on each
 * call. Neighbours are found by sorting those items by z-index and stepping one place from the
 * given item, so every query reflects the current property values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace DesignServices.Layers
{
    class GraphicsLayerService : IGraphicsLayerService
    {
        readonly DesignContext context;
        private readonly IGraphicsProvider graphicsProvider;

        public GraphicsLayerService(IGraphicsProvider graphicsProvider,DesignContext context)
        {
            if (graphicsProvider == null)
                throw new ArgumentNullException("graphicsProvider");
            if (context == null)
                throw new ArgumentNullException("context");
            this.graphicsProvider = graphicsProvider;
            this.context = context;
        }
        /// <summary>
        /// Rebuilt on each access, so results follow the provider's current items.
        /// </summary>
        IEnumerable<DesignItem> designItems
        {
            get
            {
                return graphicsProvider.DesignItems.Where(designItem => context.RootItem != designItem);
            }
        }
        public void SetZIndex(DesignItem designItem)
        {
            // One above the current maximum brings the item to the front; with no items or no
            // z-index values, Max yields null, the maximum becomes 0, and the item gets 1.
            int maxZIndex = this.GetMaxZIndex() + 1;
            designItem.SetAttachedPropertyValue(Panel.ZIndexProperty, maxZIndex);
        }
        public int GetMaxZIndex()
        {
            return this.designItems.Max(t => (int?)t.GetAttachedPropertyValue(Panel.ZIndexProperty)).GetValueOrDefault();

        }

        public int GetMinZIndex()
        {
            return this.designItems.Min(t => (int?)t.GetAttachedPropertyValue(Panel.ZIndexProperty)).GetValueOrDefault();
        }

        public DesignItem GetItemAbove(DesignItem designItem)
        {
            var list = designItems.OrderBy(t => t.GetZIndex()).ToList();
            // If the item is not in the list, IndexOf gives -1 and index becomes 0, so the lowest
            // item is returned.
            int index = list.IndexOf(designItem) + 1;
            if (index >= list.Count)
                return null;
            return list[index];
        }

        public DesignItem GetItemBelow(DesignItem designItem)
        {
            var list = designItems.OrderBy(t => t.GetZIndex()).ToList();
            int index = list.IndexOf(designItem) - 1;
            if (index < 0)
                return null;
            return list[index];
        }
    }
}
