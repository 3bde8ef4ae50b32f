/*
 * Tracks one design item chosen inside a group, alongside the designer's main selection. The
 * constructor subscribes to the main selection service's SelectionChanged. Whenever that event
 * fires, the tracked item is kept only while its group ancestor is itself selected, and is cleared
 * otherwise. Every real change of the tracked item, whether from SetSelectedComponent or from that
 * clearing, raises SelectionChanged with the old and new items.
 */
using System;
using ICSharpCode.WpfDesign;
using App.Grouping;
using Studio.Designer.Layout;

namespace GroupSelection {
    using FenviDor.GraphicsDesigner.Services;
    
    
    internal class GroupSelectionService : IGroupSelectionService {
        
        private readonly ISelectionService selectionService;
        
        /// <summary>
        /// Null means no item inside a group is tracked.
        /// </summary>
        private DesignItem selectedItem;
        
        public event EventHandler<GroupSelectionChangedEventArgs> SelectionChanged;
        
        public DesignItem SelectedItem {
            get {
                return selectedItem;
            }
            private set {
                // The field is updated before the event fires, so handlers read the new value;
                // assigning the same reference raises nothing.
                DesignItem old = selectedItem;
                selectedItem = value;
                if ((old != value)) {
                    OnSelectionChanged(new GroupSelectionChangedEventArgs(old, value));
                }
            }
        }
        
        public GroupSelectionService(ISelectionService selectionService) {
            if ((selectionService == null)) {
                throw new ArgumentNullException("selectionService");
            }
            this.selectionService = selectionService;
            this.selectionService.SelectionChanged += new EventHandler<DesignItemCollectionEventArgs>(OnComponentSelectionChanged);
        }
        
        private void OnComponentSelectionChanged(object sender, DesignItemCollectionEventArgs e) {
            if ((SelectedItem == null)) {
                return;
            }
            // Clears the tracked item when it has no group ancestor or when that ancestor is no
            // longer in the main selection.
            DesignItem groupItem = ((DesignItem)(GroupElementsCommand.FindGroupAncestor(SelectedItem)));
            if ((groupItem != null) && selectionService.IsComponentSelected(groupItem)) {
                return;
            }
            SelectedItem = null;
        }
        
        public bool IsComponentSelected(DesignItem component) {
            if ((component == null)) {
                return false;
            }
            // Compares references; a null argument gives false even when nothing is tracked.
            return (SelectedItem == component);
        }
        
        public void SetSelectedComponent(DesignItem component, bool select = false) {
            SelectedItem = component;
            // Scrolls the item into view with the margin only when asked and when there is an
            // item; passing null just clears the tracking.
            if (select && (component != null)) {
                ScrollCenterAction.ApplyMargin(component, FenviDor.GraphicsDesign.Constants.BringIntoViewMargin);
            }
        }
        
        private void OnSelectionChanged(GroupSelectionChangedEventArgs e) {
            // Copied to a local first, so a handler removed between the null check and the call
            // cannot cause a null invocation.
            EventHandler<GroupSelectionChangedEventArgs> callbacks = SelectionChanged;
            if ((callbacks != null)) {
                callbacks(this, e);
            }
        }
    }
}
