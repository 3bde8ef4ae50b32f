using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using System.Windows.Controls;

namespace DesignPanelBehaviors
{
	class BringIntoViewSuppressor
	{
		readonly FrameworkElement panel;

		/// <summary>
		/// Initializes a new instance of the <see 
		/// cref="BringIntoViewSuppressor" /> class.
		/// </summary>
		/// <param name="designPanel">The design panel.</param>
		public BringIntoViewSuppressor(ObraFenPanel designPanel)
		{
            
			if (designPanel == null)
			{
                
				throw new ArgumentNullException("designPanel");
                
			}

			FrameworkElement panel = designPanel as FrameworkElement;

			if (panel == null)
			{
                
				// The panel must be a FrameworkElement because RequestBringIntoView is subscribed
				// on it.
				throw new ArgumentNullException("designPanel must be a FrameworkElement");
                
			}

			this.panel = panel;

		}

		/// <summary>
		/// Hooks to PanelRequestBringIntoViewEventHandler event.
		/// </summary>
		public void AttachBringIntoViewHandler()
		{
            
			// Each call adds another subscription; pair every attach with one detach.
			panel.RequestBringIntoView += new RequestBringIntoViewEventHandler(OnRequestBringIntoView);
            
		}
        
        /// <summary>
        /// Featching RequestBringIntoView event.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e"><see cref="RequestBringIntoViewEventArgs"/>.</param>
        void OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            
            // Only requests targeting the panel itself are swallowed; requests from child elements
            // still bubble and scroll as usual.
            if (Object.Equals(e.TargetObject, panel))
            {
                
                e.Handled = true;
                
            }
        }
        
        /// <summary>
        /// Unhooks from PanelRequestBringIntoViewEventHandler event.
        /// </summary>
        public void DetachBringIntoViewHandler()
        {
            
            // A new delegate to the same instance method compares equal, so this removes the
            // handler added above.
            panel.RequestBringIntoView -= new RequestBringIntoViewEventHandler(OnRequestBringIntoView);
            
        }
	}
}
