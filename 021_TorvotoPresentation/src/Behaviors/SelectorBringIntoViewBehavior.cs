/*
 * Scrolls a Selector so that the container of a newly selected item becomes visible whenever the
 * selection changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Torvoto.Obdetor.Commons.Windows.Behaviors;

namespace Torvoto.Presentation.Behaviors
{
    public class SelectorBringIntoViewBehavior : BehaviorBase<SelectorBringIntoViewBehavior, Selector>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += AssociatedObject_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= AssociatedObject_SelectionChanged;
        }

        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // Only the first added item is scrolled to, and a change that only removes items does
            // nothing. ContainerFromItem yields null when no container exists for the item, as
            // under virtualization, and then no scrolling happens.
            if (e.AddedItems.Count > 0)
            {
                var item = AssociatedObject.ItemContainerGenerator.ContainerFromItem(e.AddedItems[0]) as FrameworkElement;

                if (item != null)
                {
                    item.BringIntoView();
                }
            }
        }
    }
}
