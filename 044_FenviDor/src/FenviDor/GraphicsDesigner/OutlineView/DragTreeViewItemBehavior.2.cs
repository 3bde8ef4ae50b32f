using System.Windows;
using System.Windows.Controls;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    /// <summary>
    /// This behavior is a way to get more flexibility in bringing TreViewItems into 
    /// view by setting the binding-value of the property "IsBroughtIntoViewWhenSelected" 
    /// to true. 
    /// 
    /// E.g.: When searching through a TreeView via TextBox you need to expand, 
    ///       select and finally expand the TreeView to the item.
    ///       
    /// Example of usage: 
    ///  ---------------------------------
    /// <DragTreeView.ItemContainerStyle>
    ///    <Style TargetType="{x:Type DragTreeViewItem}"
    ///    BasedOn="{StaticResource ModelTreeViewItemStyle}">
    ///    <Setter Property="local:DragTreeViewItemBehavior.IsBroughtIntoViewWhenSelected"
    ///        Value="{Binding Path=IsSearchResult, Mode=TwoWay}"/>
    ///    </Style>
    /// </DragTreeView.ItemContainerStyle>
    ///  ---------------------------------
    /// </summary>
    public static class DragTreeViewItemBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(DragTreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(DragTreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(DragTreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        static void OnIsBroughtIntoViewWhenSelectedChanged(
            object sender,
            DependencyPropertyChangedEventArgs e)
        {
            DragTreeViewItem lTreeViewItem = sender as DragTreeViewItem;
            if (lTreeViewItem == null)
                return;

            if (!(e.NewValue is bool))
                return;

            // The changed callback runs only when the value actually changes, so the handler is
            // attached once on true and removed on false.
            if ((bool)e.NewValue)
                lTreeViewItem.Selected += TreeViewItem_Selected;
            else
                lTreeViewItem.Selected -= TreeViewItem_Selected;
        }

        private static void TreeViewItem_Selected(
           object sender,
           RoutedEventArgs e)
        {
            // Selected bubbles, so ancestor items that also carry this handler receive it; only
            // the item that was itself selected continues.
            if (sender != e.OriginalSource)
                return;

            // OriginalSource is the item that was selected.
            DragTreeViewItem treeViewItem = e.OriginalSource as DragTreeViewItem;

            if (treeViewItem == null)
                return;

            // Get the tree view item's parent
            DragTreeView parentTreeView = treeViewItem.ParentTree;

            // Here we need to refill our expanded root node.
            OutlineNode rootItem = (parentTreeView != null ? parentTreeView.Root : null) as OutlineNode;

            if (rootItem != null)
            {
                // Setting false first means the next assignment is always a real change, even when
                // the root was already expanded.
                rootItem.IsExpanded = false;
                rootItem.IsExpanded = true;
            }

            // Runs whether or not a root node was found, so the item is brought into view even
            // without a parent tree.
            treeViewItem.BringIntoView();
        }
    }
}
