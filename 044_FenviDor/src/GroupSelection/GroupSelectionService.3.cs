/*
 * Keeps one selected group item alongside the designer's main ISelectionService and raises
 * SelectionChanged with the old and new item whenever that choice changes. Each change of the main
 * selection rechecks the choice: the item is dropped unless the group attached to it is still
 * selected in the main service. SetSelectedComponent sets the item directly and can also scroll it
 * into view.
 */
using System;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace GroupSelection
{
    class GroupSelectionService : IGroupSelectionService
    {
        readonly ISelectionService selectionService;
        DesignItem selectedItem;

        public event EventHandler<GroupSelectionChangedEventArgs> SelectionChanged;

        public DesignItem SelectedItem
        {
            get { return selectedItem; }
            private set
            {
                // Setting the same item again raises no event, so the null assignments in the
                // handler stay silent when nothing was selected.
                if (selectedItem != value)
                {
                    var old = selectedItem;
                    selectedItem = value;

                    var args = new GroupSelectionChangedEventArgs (old, value);
                    OnSelectionChanged (args);
                }
            }
        }

        public GroupSelectionService (ISelectionService selectionService)
        {
            if (selectionService == null)
                throw new ArgumentNullException ("selectionService");

            this.selectionService = selectionService;
            selectionService.SelectionChanged += OnSelectionChanged;
        }

        void OnSelectionChanged (object sender, DesignItemCollectionEventArgs e)
        {
            if (SelectedItem == null)
            {
                SelectedItem = null;
                return;
            }

            var item = ItemAccess.GetAttachedGroup (SelectedItem);
            if (item == null)
            {
                SelectedItem = null;
                return;
            }

            if (!this.selectionService.IsComponentSelected (item))
                SelectedItem = null;
        }

        public bool IsComponentSelected (DesignItem designItem)
        {
            if (designItem == null)
                return false;
            return SelectedItem == designItem;
        }

        public void SetSelectedComponent (DesignItem designItem, bool allowCompoundSelection = false)
        {
            SelectedItem = designItem;
            // Scrolling into view happens only when allowCompoundSelection is true and an item was
            // given.
            if (!allowCompoundSelection || designItem == null)
                return;

            ViewportUtils.BringIntoView (designItem, FenviDor.GraphicsDesign.Constants.BringIntoViewMargin);
        }

        void OnSelectionChanged (GroupSelectionChangedEventArgs args)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = SelectionChanged;
            if (handler != null)
                handler (this, args);
        }
    }
}
