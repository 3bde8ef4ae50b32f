/*
 * Exposes a TreeView's selection as a bindable SelectedItem dependency property, since
 * TreeView.SelectedItem has no setter. Selection changes in the tree are copied into the property.
 * Writing the property selects an item only when the new value is a TreeViewItem itself, so data
 * objects from an ItemsSource set through a binding do not change the tree's selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace FenviDor.HMI.Behaviors
{
    public class TreeViewSelectedItemBehavior : Behavior<TreeView>
    {
        /// <summary>
        /// Copying e.NewValue in OnTreeViewSelectedItemChanged also raises this callback; it then
        /// just reselects an already selected container when that value is a TreeViewItem.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(TreeViewSelectedItemBehavior), new UIPropertyMetadata(null, OnSelectedItemChanged));

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { this.SetValue(SelectedItemProperty, value); }
        }

        private static void OnSelectedItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var treeViewItem = e.NewValue as TreeViewItem;
            if (treeViewItem != null)
            {
                treeViewItem.SetValue(TreeViewItem.IsSelectedProperty, true);
                return;
            }
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectedItemChanged += this.OnTreeViewSelectedItemChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // AssociatedObject can be null here, so the unsubscribe is guarded.
            if (this.AssociatedObject != null)
                this.AssociatedObject.SelectedItemChanged -= this.OnTreeViewSelectedItemChanged;
        }

        private void OnTreeViewSelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            this.SelectedItem = e.NewValue;
        }
    }
}
