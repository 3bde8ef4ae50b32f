/*
 * Adds an attached boolean property to DragTreeViewItem that, when true, scrolls the item into
 * view each time that item itself is selected. The static constructor registers the property with
 * a default of false and a change callback. The callback subscribes the static
 * OnTreeViewItemSelected handler to the item's Selected event when the value becomes true, and
 * unsubscribes it when the value becomes false. On selection, the handler re-expands the owning
 * tree's root node and then calls BringIntoView on the item. Every WPF call is routed through a
 * small internal helper that casts its object arguments to the needed type.
 */
namespace FenviDor.GraphicsDesigner.OutlineView
{
    using System.Windows;
    using System.Windows.Controls;

    public static class DragTreeViewItemBehavior
    {
      /// <summary>
      ///   The <see cref="IsBroughtIntoViewWhenSelectedProperty" />.
      /// </summary>
      public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty;

      /// <summary>
      ///   The <see cref="GetIsBroughtIntoViewWhenSelected" />.
      /// </summary>
      /// <param name="treeViewItem">
      ///   The <see cref="DragTreeViewItem" />.
      /// </param>
      /// <returns>
      ///   true/false whether the item is brought into view when selected.
      /// </returns>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static bool GetIsBroughtIntoViewWhenSelected(DragTreeViewItem treeViewItem)
      {
        // The result is unboxed without a null check. This holds because the registered default is
        // false, so an item that never set the property returns false.
        return (bool)GetDependencyValue(treeViewItem, IsBroughtIntoViewWhenSelectedProperty);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      public static void SetIsBroughtIntoViewWhenSelected(DragTreeViewItem treeViewItem, bool value)
      {
        SetDependencyValue(treeViewItem, IsBroughtIntoViewWhenSelectedProperty, value);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private static void OnIsBroughtIntoViewWhenSelectedChanged(object sender, DependencyPropertyChangedEventArgs e)
      {
        // Any sender other than a DragTreeViewItem is ignored, so attaching the property to some
        // other element has no effect.
        DragTreeViewItem item = sender as DragTreeViewItem;
        if (item == null) {
          return;
        }

        if (!(e.NewValue is bool)) {
          return;
        }

        // WPF runs this callback only when the value really changes, so setting true twice in a
        // row subscribes the handler once. Removal works with a new delegate because delegates to
        // the same static method compare equal.
        if ((bool)e.NewValue) {
          AddSelectedHandler(item, new RoutedEventHandler(OnTreeViewItemSelected));
        } else {
          RemoveSelectedHandler(item, new RoutedEventHandler(OnTreeViewItemSelected));
        }
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
      {
        // Selected bubbles up to ancestor items, so they receive it too. Comparing the sender with
        // the original source keeps only the item that was actually selected; selecting a child
        // does not also scroll its parents into view.
        if (sender != GetOriginalSource(e)) {
          return;
        }

        DragTreeViewItem item = GetOriginalSource(e) as DragTreeViewItem;
        if (item == null) {
          return;
        }

        // A non-null ParentTree is cast straight to DragTreeView, so it must be that type. A null
        // tree skips the root step.
        object tree = GetParentTree(item);
        object rootItem = null;
        if (tree != null) {
          rootItem = ((DragTreeView)tree).Root;
        }

        // The root is collapsed and then expanded, so it ends up expanded whatever its prior
        // state; swapping the two calls would leave it collapsed. A root that is not an
        // OutlineNode skips this step.
        OutlineNode root = rootItem as OutlineNode;
        if (root != null) {
          SetIsExpanded(root, false);
          SetIsExpanded(root, true);
        }

        // Scrolling comes last, after the root has been expanded again.
        BringItemIntoView(item);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      static DragTreeViewItemBehavior()
      {
        // Registration happens once, before any Get or Set call can read the field. The metadata
        // supplies the default false and the change callback.
        IsBroughtIntoViewWhenSelectedProperty = (DependencyProperty)RegisterAttachedProperty("IsBroughtIntoViewWhenSelected", typeof(bool), typeof(DragTreeViewItemBehavior), new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetDependencyValue(object target, object property)
      {
        return ((DependencyObject)target).GetValue((DependencyProperty)property);
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetDependencyValue(object target, object property, object value)
      {
        ((DependencyObject)target).SetValue((DependencyProperty)property, value);
      }

      /// <summary>
      /// Both handler helpers cast to TreeViewItem, which declares the Selected event, so the item
      /// passed in must be one.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void AddSelectedHandler(object item, object handler)
      {
        ((TreeViewItem)item).Selected += (RoutedEventHandler)handler;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void RemoveSelectedHandler(object item, object handler)
      {
        ((TreeViewItem)item).Selected -= (RoutedEventHandler)handler;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetOriginalSource(object args)
      {
        return ((RoutedEventArgs)args).OriginalSource;
      }

      /// <summary>
      /// This reads ParentTree from the item; the result is null when the item has none, and the
      /// selection handler then skips the root.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object GetParentTree(object item)
      {
        return ((DragTreeViewItem)item).ParentTree;
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void SetIsExpanded(object node, bool value)
      {
        ((OutlineNode)node).IsExpanded = value;
      }

      /// <summary>
      /// The element is cast to FrameworkElement. BringIntoView asks an enclosing scroll host to
      /// make it visible.
      /// </summary>
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static void BringItemIntoView(object element)
      {
        ((FrameworkElement)element).BringIntoView();
      }

      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
      internal static object RegisterAttachedProperty(object name, System.Type propertyType, System.Type ownerType, object metadata)
      {
        return DependencyProperty.RegisterAttached((string)name, propertyType, ownerType, (PropertyMetadata)metadata);
      }
    }
}
