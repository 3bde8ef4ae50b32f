/*
 * Stops the design panel from scrolling itself into view: once attached, its handler marks as
 * handled any bring-into-view request that targets the panel itself.
 */
using ICSharpCode.WpfDesign;
using System;
using System.Windows;

namespace BringIntoView
{
    /// <summary>
    /// Keeps the design panel from scrolling when it asks to be brought into view itself.
    /// </summary>
    internal class DesignPanelScrollHandler
    {
        private readonly FrameworkElement designPanel;

        public DesignPanelScrollHandler(ObraFenPanel designPanel)
        {
            if (designPanel == null)
                throw new ArgumentNullException("designPanel");

            FrameworkElement element = designPanel as FrameworkElement;
            if (element == null)
                throw new ArgumentNullException("designPanel must be a FrameworkElement");

            this.designPanel = element;
        }

        public void Attach()
        {
            designPanel.RequestBringIntoView += OnRequestBringIntoView;
        }

        void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Requests raised by child elements bubble up with the child as target, so they fail
            // this check and still scroll.
            if (Equals(e.TargetObject, designPanel))
                e.Handled = true;
        }

        public void Detach()
        {
            // Each Attach adds one subscription, so each needs a matching Detach.
            designPanel.RequestBringIntoView -= OnRequestBringIntoView;
        }
    }
}
