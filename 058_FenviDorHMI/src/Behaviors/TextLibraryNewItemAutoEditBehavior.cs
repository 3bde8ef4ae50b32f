/*
 * Puts a newly added text library row into edit mode the first time it appears in the grid. Each
 * row gets a Loaded handler when the grid loads it and loses it on unloading, so handlers do not
 * pile up on reused rows. On Loaded, a FakeTextItemInfo that is new, not flagged IsLoadData and
 * not yet in _handledItems is recorded; its details are shown, its cell in column 1 is focused,
 * and editing begins. SelectionChanged scrolls new, not yet handled items into view, which can
 * make their rows load.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Torvoto.Presentation;
using System.Windows.Interactivity;

namespace FenviDor.HMI.Behaviors
{
    internal class TextLibraryNewItemAutoEditBehavior : Behavior<DataGrid>
    {
        /// <summary>
        /// Items already put into edit mode; nothing removes entries, so an item is auto-edited at
        /// most once while the behavior stays attached, even if its row is unloaded and loaded
        /// again.
        /// </summary>
        private readonly IList<FakeTextItemInfo> _handledItems = new List<FakeTextItemInfo>();

        protected override void OnAttached()
        {
            base.OnAttached();
            this.AssociatedObject.SelectionChanged += this.AssociatedObject_SelectionChanged;
            this.AssociatedObject.LoadingRow += this.AssociatedObject_LoadingRow;
            this.AssociatedObject.UnloadingRow +=this.AssociatedObject_UnloadingRow;

        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            this.AssociatedObject.SelectionChanged -= this.AssociatedObject_SelectionChanged;
            this.AssociatedObject.LoadingRow -= this.AssociatedObject_LoadingRow;
            this.AssociatedObject.UnloadingRow -= this.AssociatedObject_UnloadingRow;

        }

        
        private void AssociatedObject_LoadingRow(object sender, DataGridRowEventArgs e)
        {
           
            e.Row.Loaded += this.Row_Loaded;
        }

        private void AssociatedObject_UnloadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Loaded -= this.Row_Loaded;
        }

        private void Row_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var row = (DataGridRow) sender;
            var item = row.Item as FakeTextItemInfo;
            if (item == null)
                return;
            if (!item.TextItemInfo.IsNew || item.IsLoadData)
                return;
            if(this._handledItems.Contains(item))
                return;
            this._handledItems.Add(item);
            row.DetailsVisibility = System.Windows.Visibility.Visible;
            // Column index 1 is the second column, and the out value is discarded. The item is
            // recorded before this lookup, so when no cell is returned it will not be tried again.
            var cell = Torvoto.Obdetor.Commons.Windows.Behaviors.DataGridKeyDownMoveFocusBehavior.GetCell(this.AssociatedObject, row.GetIndex(), 1, out _);
            if (cell == null)
                return;
            if (!cell.IsFocused)
                cell.Focus();
            this.AssociatedObject.BeginEdit();
        }
        
        private void AssociatedObject_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = this.AssociatedObject.SelectedItem as FakeTextItemInfo;
            if(item ==  null || !item.TextItemInfo.IsNew)
                return;
            if(this._handledItems.Contains(item))
                return;
            // Uses the collection view's current position rather than SelectedIndex; the bounds
            // check skips -1 (no current item) and positions past the end.
            var currentIndex = AssociatedObject.Items.CurrentPosition;
            if(AssociatedObject.Items.Count > currentIndex && currentIndex >= 0)    
                AssociatedObject.ScrollIntoView(AssociatedObject.Items[currentIndex]);
            

        }
    }
}
