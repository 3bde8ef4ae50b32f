using System.Windows;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System;

namespace Designer.Viewport
{
    /// <summary>
    /// Suppresses RequestBringIntoView requests that the design panel raises for itself.
    /// </summary>
    internal class BringIntoViewSubscriber
    {
        //Have to use FrameworkElement.RequestBringIntoView. ScrollControl.RequestBringIntoView and its friends go off and do stuff before passing on the request eventually to here.
        readonly FrameworkElement element;

        /// <summary>
        /// Constructs with the design panel whose own RequestBringIntoViews are squashed. The panel must be a FrameworkElement.
        /// </summary>
        public BringIntoViewSubscriber(ICSharpCode.WpfDesign.ObraFenPanel designPanel)
        {
            if (designPanel == null)
                throw new ArgumentNullException("designPanel");
            // The cast below needs a FrameworkElement, since RequestBringIntoView is subscribed on
            // it.
            if (!(designPanel is FrameworkElement))
                throw new ArgumentNullException("designPanel must be a FrameworkElement");
            element = designPanel as FrameworkElement;
        }

        //This must have a complete signature match to RequestBringIntoViewEventHandler
        private void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Only requests whose target is the panel itself are handled; requests from child
            // elements still bubble and scroll normally.
            if (Equals(e.TargetObject, element))
                e.Handled = true; //This source is trying to RequestBringIntoView on itself. Squash it.
        }

        /// <summary>
        /// Call this to start applying the effect of this class.
        /// </summary>
        public void SubscribeBringIntoView()
        {
            // Each call adds another handler, so pair it with one UnsubscribeBringIntoView call;
            // unsubscribing an unattached handler does nothing.
            element.RequestBringIntoView += OnRequestBringIntoView;
        }

        /// <summary>
        /// Call this to stop applying the effect of this class.
        /// </summary>
        public void UnsubscribeBringIntoView()
        {
            element.RequestBringIntoView -= OnRequestBringIntoView;
        }
    }
}
