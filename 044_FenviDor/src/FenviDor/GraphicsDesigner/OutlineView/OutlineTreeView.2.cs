using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MarginPlacement;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    /// <summary>
    /// 提供大纲树
    /// </summary>
    public class OutlineTreeView : DragTreeView
    {
        /// <summary>
        /// Defines the <see cref="ScrollViewer"/> dependency property.
        /// </summary>
        public static readonly DependencyPropertyKey ScrollViewerProperty =
                DependencyProperty.RegisterReadOnly(
                        "ScrollViewer",
                        typeof(ScrollViewer),
                        typeof(OutlineTreeView),
                        new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Gets the ScrollViewer for <see cref="OutlineTreeView"/>.
        /// </summary>
        /// <value>The ScrollViewer.</value>
        public ScrollViewer ScrollViewer
        {
            // Reads go through the key's DependencyProperty because only the key holder can write
            // the value; the private setter passes the key itself.
            get { return (ScrollViewer)GetValue(ScrollViewerProperty.DependencyProperty); }
            private set { SetValue(ScrollViewerProperty, value); }
        }

        /// <summary>
        /// Called after the template has been applied to the <see cref="OutlineTreeView"/>.
        /// Gets <see cref="ScrollViewer"/> from the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Stays null when the template has no element named "Part_ScrollViewer" or it is not a
            // ScrollViewer, so callers must check it.
            ScrollViewer = GetTemplateChild("Part_ScrollViewer") as ScrollViewer;
        }

        /// <summary>
        /// Evaluates a TreeViewItem to determine whether it should be visible.
        /// </summary>
        /// <param name="dragTreeViewitem">The DragTreeViewItem instance to evaluate.</param>
        /// <returns>
        ///  True if the TreeViewItem should be visible, otherwise false.
        /// </returns>
        public override bool ShouldItemBeVisible(DragTreeViewItem dragTreeViewitem)
        {
            var item = dragTreeViewitem.DataContext as OutlineNode;
            // An empty or null Filter shows every item; otherwise the match is a case-insensitive
            // substring test on the node name, so "pump" matches "MainPump1". The item must carry
            // an OutlineNode data context with a non-null Name.
            return String.IsNullOrEmpty(Filter) || item.Name.ToLower().Contains(Filter.ToLower());
        }

        protected override void SelectOnly(DragTreeViewItem item)
        {
            base.SelectOnly(item);
            var outlineNode = item.DataContext as OutlineNode;
            // Runs after the base selection so the default margin of 10 is applied to the element
            // just chosen, on every single selection.
            MarginOperation.SetMarginDefault(outlineNode.DesignItem, 10d);
        }
    }
}
