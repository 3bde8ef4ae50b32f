/*
 * Holds one edit-selected DesignItem next to a design selection service and raises
 * SelectionChanged when it changes. The item is set only through SetSelectedComponent. When the
 * underlying selection changes and no longer contains the item, the item is cleared, which raises
 * the event with the old item and null.
 */
using System;

using ICSharpCode.WpfDesign;

using FenviDor.GraphicsDesigner.Services;

namespace App.SelectionTracking
{
    class SelectionTracker : IEditSelectionService
    {
        private readonly ISelectionService selectionService;
        public SelectionTracker(ISelectionService selectionService)
        {
            if (selectionService == null) throw new ArgumentNullException("selectionService");

            this.selectionService = selectionService;
            this.selectionService.SelectionChanged += HandleSelectionChanged;
        }

        void HandleSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            // With nothing edit-selected, there is nothing to reconcile with the underlying
            // selection.
            if (this.SelectedItem == null) return;
            if (!this.selectionService.IsComponentSelected(this.SelectedItem))
                this.SelectedItem = null;
        }

        private object selectedItem;
        public event EventHandler<EditSelectionChangedEventArgs> SelectionChanged;
        public DesignItem SelectedItem
        {
            get
            {
                return (DesignItem)selectedItem;
            }
            private set
            {
                DesignItem oldItem = (DesignItem)selectedItem;
                selectedItem = value;
                // The comparison is by reference, so setting the same item again raises no event.
                // Going from item A to null raises one event carrying (A, null).
                if (oldItem != value)
                {
                    OnSelectionChanged(new EditSelectionChangedEventArgs(oldItem, value));
                }
            }
        }

        public bool IsComponentSelected(DesignItem component)
        {
            if (component == null) return false;
            return this.SelectedItem == component;
        }

        public void SetSelectedComponent(DesignItem component)
        {
            this.SelectedItem = component;
        }

        private void OnSelectionChanged(EditSelectionChangedEventArgs e)
        {
            // Reading the handler into a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            var handler = this.SelectionChanged;
            if (handler != null) handler(this, e);
        }
    }
}
