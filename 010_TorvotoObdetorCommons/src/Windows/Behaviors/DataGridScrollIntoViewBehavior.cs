/*
 * Keeps the selected item of a ListBox or DataGrid scrolled into view. The behavior subscribes to
 * SelectionChanged while it is attached and unsubscribes when it detaches. Each selection change
 * queues a scroll on the dispatcher.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;

namespace Torvoto.Obdetor.Commons.Windows.Behaviors
{
    public class DataGridScrollIntoViewBehavior : Behavior<Selector>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.SelectionChanged += OnDataGridSelectionChanged;
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.SelectionChanged -= OnDataGridSelectionChanged;
        }

        private void OnDataGridSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DoScroll(AssociatedObject);
        }

        private static void DoScroll(Selector grid)
        {
            // A cleared selection has nothing to scroll to, so nothing is queued.
            if (grid == null || grid.SelectedItem == null)
            {
                return;
            }

            // The scroll is queued on the dispatcher, and the layout is updated before scrolling
            // so the new selection has been laid out. The selection is checked again because it
            // may have been cleared before the queued work runs.
            grid.Dispatcher.BeginInvoke(
                () =>
                              {
                                  grid.UpdateLayout();
                                  if (grid.SelectedItem == null)
                                  {
                                      return;
                                  }
                                  // Only ListBox and DataGrid are handled; any other Selector is
                                  // left as it is.
                                  if (grid is ListBox)
                                  {
                                      (grid as ListBox).ScrollIntoView(grid.SelectedItem);
                                  }
                                  else if (grid is DataGrid)
                                  {
                                      (grid as DataGrid).ScrollIntoView(grid.SelectedItem);
                                  }
                              });
        }
    }
}
