/*
 * Keeps a design panel from being scrolled into view on its own behalf. Once attached, it swallows
 * bring-into-view requests whose target is the panel itself, while requests from its descendants
 * still bubble on. Attach and Detach are meant to be called as a pair.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;

namespace BringIntoView
{
    internal class PanelBringIntoViewHandler
    {
        public PanelBringIntoViewHandler(ObraFenPanel designPanel)
        {
            if (designPanel == null)
            {
                throw new ArgumentNullException(nameof(designPanel));
            }

            // The panel is used only as a FrameworkElement, the type that carries the
            // RequestBringIntoView event.
            FrameworkElement element = designPanel as FrameworkElement;
            if (element == null)
            {
                throw new ArgumentNullException("designPanel must be a FrameworkElement");
            }

            panel = element;
        }

        public void Attach()
        {
            panel.RequestBringIntoView += OnRequestBringIntoView;
        }

        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (Equals(e.TargetObject, panel))
            {
                e.Handled = true;
            }
        }

        public void Detach()
        {
            panel.RequestBringIntoView -= OnRequestBringIntoView;
        }

        private readonly FrameworkElement panel;
    }
}
