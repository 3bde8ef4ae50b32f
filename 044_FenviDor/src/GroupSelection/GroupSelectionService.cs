/*
 * Tracks one design item chosen inside a group, layered on top of the designer's ordinary
 * selection service. Each change to that underlying selection triggers a check. The group choice
 * is dropped once the item's group ancestor is gone or no longer selected there. Changes to the
 * group choice raise SelectionChanged with the old and new items.
 */
using System;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Services;

using GroupGraphicsCommands;

using ICSharpCode.WpfDesign;

namespace GroupSelection
{
    internal class GroupSelectionService : IGroupSelectionService
    {
        private readonly ISelectionService _selectionService;

        public GroupSelectionService(ISelectionService selectionService)
        {
            if (selectionService == null) throw new ArgumentNullException("selectionService");
            _selectionService = selectionService;
            // Ordinary selection changes drive the clearing check in the two-argument
            // OnSelectionChanged.
            _selectionService.SelectionChanged += OnSelectionChanged;
        }

        #region <IGroupSelectionService Members> 

        public event EventHandler<GroupSelectionChangedEventArgs> SelectionChanged;

        public DesignItem SelectedItem {
            get { return _activeDesignItem; }
            private set {
                var originSelectedItem = _activeDesignItem;
                _activeDesignItem = value;
                // Compares by reference, so assigning the current item again raises no event.
                if (!ReferenceEquals(originSelectedItem, value)) {
                    OnSelectionChanged(new GroupSelectionChangedEventArgs(originSelectedItem, value));
                }
            }
        }

        private DesignItem _activeDesignItem;

        private void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            if (SelectedItem == null) {
                return;
            }
            // An item with no group ancestor is also cleared.
            var groupItem = GroupElementsCommand.FindGroupAncestor(SelectedItem);
            if (groupItem == null || !_selectionService.IsComponentSelected(groupItem)) {
                //清除
                SelectedItem = null;
            }
        }

        public bool IsComponentSelected(DesignItem component) {
            // A null argument is never reported as selected, even when nothing is selected.
            return (component != null) && (SelectedItem == component);
        }

        public void SetSelectedComponent(DesignItem component, bool forceWithoutFocus = false)
        {
            SelectedItem = component;
            // The margin is applied only when the flag is set. Passing null still clears the
            // choice and raises the event.
            if (forceWithoutFocus && component != null) {
                MarginOperation.ApplyMargin(component, Constants.BringIntoViewMargin);
            }
        }

        #endregion 

        private void OnSelectionChanged(GroupSelectionChangedEventArgs e)
        {
            // Copying the handler to a local keeps the null check and the call on the same
            // delegate.
            var handler = SelectionChanged;
            if (handler != null) {
                handler(this, e); 
            }
        }
    }
}
