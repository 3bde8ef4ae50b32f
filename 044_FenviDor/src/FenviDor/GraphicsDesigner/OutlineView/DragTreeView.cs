using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    /// <summary>
    /// The outline's tree: it shows one root node (Root) and its children, hides the items that
    /// ShouldItemBeVisible refuses for the current Filter, and selects one item at a time through
    /// SelectOnly, which a derived tree extends.
    /// </summary>
    public class DragTreeView : TreeView
    {
        public static readonly DependencyProperty RootProperty =
            DependencyProperty.Register("Root", typeof(object), typeof(DragTreeView),
                                        new FrameworkPropertyMetadata(null, OnRootChanged));

        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register("Filter", typeof(string), typeof(DragTreeView),
                                        new FrameworkPropertyMetadata(null, OnFilterChanged));

        public object Root
        {
            get { return GetValue(RootProperty); }
            set { SetValue(RootProperty, value); }
        }

        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        private static void OnRootChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The tree lists the root alone; its children come from the item template's binding.
            ((DragTreeView)d).ItemsSource = e.NewValue == null ? null : new[] { e.NewValue };
        }

        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((DragTreeView)d).ApplyFilter(d as ItemsControl);
        }

        /// <summary>
        /// Shows or hides the generated items below the control by ShouldItemBeVisible.
        /// </summary>
        private void ApplyFilter(ItemsControl parent)
        {
            if (parent == null) return;
            foreach (var item in parent.Items.Cast<object>()
                         .Select(x => parent.ItemContainerGenerator.ContainerFromItem(x))
                         .OfType<DragTreeViewItem>())
            {
                item.Visibility = ShouldItemBeVisible(item) ? Visibility.Visible : Visibility.Collapsed;
                ApplyFilter(item);
            }
        }

        /// <summary>
        /// Whether the item is shown under the current filter; every item is, unless a derived
        /// tree says otherwise.
        /// </summary>
        public virtual bool ShouldItemBeVisible(DragTreeViewItem dragTreeViewitem)
        {
            return true;
        }

        /// <summary>
        /// Makes the item the only selected one.
        /// </summary>
        protected virtual void SelectOnly(DragTreeViewItem item)
        {
            if (item == null) return;
            item.IsSelected = true;
            item.Focus();
        }

        internal void ItemMouseDown(DragTreeViewItem item)
        {
            SelectOnly(item);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DragTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DragTreeViewItem;
        }
    }

    /// <summary>
    /// An item of a DragTreeView; a left click selects it through the tree's SelectOnly.
    /// </summary>
    public class DragTreeViewItem : TreeViewItem
    {
        /// <summary>
        /// The tree the item stands in (null before it is placed in one).
        /// </summary>
        public DragTreeView ParentTree
        {
            get
            {
                ItemsControl parent = ItemsControlFromItemContainer(this);
                while (parent != null && !(parent is DragTreeView))
                {
                    parent = ItemsControlFromItemContainer(parent);
                }
                return parent as DragTreeView;
            }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var tree = ParentTree;
            if (tree != null && !e.Handled)
            {
                tree.ItemMouseDown(this);
                e.Handled = true;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new DragTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is DragTreeViewItem;
        }
    }
}
