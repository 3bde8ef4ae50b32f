/*
 * Sets an attached IsLastOne flag on a TreeViewItem to whether its container index in the parent
 * items control equals the item count minus one. The check runs when the item loads, and again on
 * each ItemsChanged event from the parent's generator. That subscription is dropped on unload. The
 * behavior is attached through the inherited IsEnabled property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class TreeViewItemIndexBehavior : BehaviorBase<TreeViewItemIndexBehavior, TreeViewItem>
    {
        public static DependencyProperty TreeViewItemIndexBehaviorProperty = DependencyProperty.RegisterAttached("TreeViewItemIndexBehavior", typeof(TreeViewItemIndexBehavior), typeof(TreeViewItemIndexBehavior));
        public static DependencyProperty IsLastOneProperty = DependencyProperty.RegisterAttached("IsLastOne", typeof(bool), typeof(TreeViewItemIndexBehavior));
        /// <summary>
        /// Held from load so Unloaded can unsubscribe from the same generator it subscribed to.
        /// </summary>
        private ItemsControl _parentItemsControl;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObjectOnLoaded;
            AssociatedObject.Unloaded += AssociatedObjectOnUnloaded;
        }

        private void AssociatedObjectOnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_parentItemsControl != null)
            {
                _parentItemsControl.ItemContainerGenerator.ItemsChanged -= OnItemsChangedItemContainerGenerator;
                _parentItemsControl = null;
            }
        }

        private void AssociatedObjectOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // This is null when the item is not a generated container, and then IsLastOne keeps
            // its current value.
            _parentItemsControl = ItemsControl.ItemsControlFromItemContainer(AssociatedObject);
            if (_parentItemsControl != null)
            {
                _parentItemsControl.ItemContainerGenerator.ItemsChanged += OnItemsChangedItemContainerGenerator;
                // For a parent with 3 items, the container at index 2 gets true, and those at 0
                // and 1 get false.
                AssociatedObject.SetValue(IsLastOneProperty,
                    _parentItemsControl.ItemContainerGenerator.IndexFromContainer(AssociatedObject) ==
                    _parentItemsControl.Items.Count - 1);
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            _parentItemsControl = null;
            AssociatedObject.Loaded -= AssociatedObjectOnLoaded;
            AssociatedObject.Unloaded -= AssociatedObjectOnUnloaded;
        }

        public static bool GetIsLastOne(DependencyObject sender)
        {
            return (bool) sender.GetValue(IsLastOneProperty);
        }

        public static void SetIsLastOne(DependencyObject sender, bool isLastOne)
        {
            sender.SetValue(IsLastOneProperty, isLastOne);
        }

        private void OnItemsChangedItemContainerGenerator(object sender, ItemsChangedEventArgs e)
        {
            // The parent is looked up again rather than read from the field. Any add, remove or
            // move among siblings can change which item is last, so each sibling recomputes its
            // flag.
            var parentItemsControl = ItemsControl.ItemsControlFromItemContainer(AssociatedObject);
            if (parentItemsControl != null)
            {
                AssociatedObject.SetValue(IsLastOneProperty,
                    parentItemsControl.ItemContainerGenerator.IndexFromContainer(AssociatedObject) ==
                    parentItemsControl.Items.Count - 1);
            }
        }
    }
}
