/*
 * Looks up the design item behind a graphic and makes it the designer's selection, then optionally
 * opens its settings. Selectable items are resolved, and the resolved item is selected while the
 * original goes through the group selection service. Other items are selected directly. The design
 * context is the only state; it is kept as object and cast back on each use.
 */
using System;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace Torvoto.GraphicsSelection
{
    /// <summary>
    /// Graphics selection service
    /// </summary>
    internal class GraphicsSelectionService : IGraphicsSelectionService
    {
        private readonly object _context;

        /// <summary>
        /// Creates new instance of <see cref="GraphicsSelectionService"/>
        /// </summary>
        /// <param name="context"></param>
        public GraphicsSelectionService(DesignContext context)
        {
            if (context == null)
                throw new ArgumentNullException("context");

            _context = context;
        }

        /// <summary>
        /// Selects graphics
        /// </summary>
        /// <param name="graphic"></param>
        /// <param name="showSetting"></param>
        /// <param name="bringIntoView"></param>
        public void SelectGraphics(IGraphic graphic, bool showSetting, bool bringIntoView)
        {
            DesignItem selectedItem = ((IGraphicsProvider)((DesignContext)_context).Services.GetGraphicsProvider()).GetDesignItem(graphic);
            // A graphic with no design item leaves the selection unchanged and opens no settings.
            if (selectedItem == null)
                return;

            var selectionService = (IGroupSelectionService)((DesignContext)_context).Services.GetGroupSelectionService();

            if (ItemResolver.CanBeSelected(selectedItem))
            {
                var resolvedItem = (DesignItem)ItemResolver.ResolveDesignItem(selectedItem);
                // If resolution yields null, nothing is selected, but the settings step below
                // still runs.
                if (resolvedItem != null)
                {
                    ((DesignContext)_context).Services.Selection.SetSelectedComponents(new[] { resolvedItem });

                    // An item already selected in the group service is always scrolled into view,
                    // whatever bringIntoView says; otherwise the flag is passed on.
                    if (selectionService.IsComponentSelected(selectedItem))
                        selectedItem.BringIntoView(Constants.BringIntoViewMargin);
                    else
                        selectionService.SetSelectedComponent(selectedItem, bringIntoView);
                }
            }
            else
            {
                ((DesignContext)_context).Services.Selection.SetSelectedComponents(null);
                ((DesignContext)_context).Services.Selection.SetSelectedComponents(new[] { selectedItem });
                // Here scrolling depends only on bringIntoView.
                if (bringIntoView)
                    selectedItem.BringIntoView(Constants.BringIntoViewMargin);
            }

            // Group items never open settings, even when showSetting is true.
            if (showSetting && !DesignItemExtension.IsGroupItem(selectedItem))
                SettingOperation.ShowSetting(selectedItem);
        }
    }
}
