/*
 * Turns a mouse-down on a design item into a selection update and, for a left click, a
 * SelectOrDragGesture. Derived classes implement HandleSelectionMouseDown and pick one of three
 * protected entry points. Each entry point runs ApplySelectionModifiers, then StartMouseGesture,
 * then marks the event handled. ApplySelectionModifiers redirects a click on a grouped item to its
 * group ancestor and stores preserveSelection, which StartMouseGesture then hands to the gesture,
 * so that order must hold. The behavior registers itself on its item when initialized.
 */
namespace DesignerHandlers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Extensions;
    using FenviDor.GraphicsDesigner.Services;
    using ComponentLocking;
    using CursorInterop;
    using DesignerGestures;
    using GroupGraphicsCommands;
    
    
    internal abstract class SelectionBehaviorBase : BehaviorExtension, IHandlePointerToolMouseDown {
        
        /// <summary>
        /// Set when a grouped item is clicked and cleared when an ungrouped item is clicked, so each
        /// gesture sees the value for its own click.
        /// </summary>
        private bool preserveSelection;
        
        public abstract void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result);
        
        protected override void OnInitialized() {
            base.OnInitialized();
            // Registering under IHandlePointerToolMouseDown makes this object retrievable by that
            // interface from the item's behaviors.
            ExtendedItem.AddBehavior(typeof(IHandlePointerToolMouseDown), this);
        }
        
        protected void HandleMouseDownHit(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result) {
            DesignItem item = result.ModelHit;
            ApplySelectionModifiers(panel, e, item);
            StartMouseGesture(panel, e, item, false);
            e.Handled = true;
        }
        
        /// <summary>
        /// wasSelected is computed before ApplySelectionModifiers changes the selection, so it
        /// tells whether the hit item was already the only, primary selection when the click
        /// arrived.
        /// </summary>
        protected void HandleDragMouseDown(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result) {
            bool wasSelected = TestPrimarySelectionHit(panel, e, result);
            ApplySelectionModifiers(panel, e, result.ModelHit);
            StartMouseGesture(panel, e, result.ModelHit, wasSelected);
            e.Handled = true;
        }
        
        protected void HandleSelectionClick(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result) {
            ApplySelectionModifiers(panel, e, result.ModelHit);
            // This test runs after the modifiers, so a click that has just made the item the sole
            // selection also qualifies, while a grouped item fails because its group ancestor
            // becomes primary.
            if (TestShouldStartGesture(panel, e, result)) {
                IEditSelectionService editSelection = panel.Context.Services.GetService<IEditSelectionService>();
                if (!editSelection.IsComponentSelected(result.ModelHit)) {
                    editSelection.SetSelectedComponent(result.ModelHit);
                }
            }
            StartMouseGesture(panel, e, result.ModelHit, false);
            e.Handled = true;
        }
        
        /// <summary>
        /// Unlike TestShouldStartGesture, only a single left click counts here; a right button
        /// press returns false.
        /// </summary>
        private static bool TestPrimarySelectionHit(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result) {
            if (!MouseCursorHelper.IsLeftButtonClicked(e) || e.ClickCount != 1) {
                return false;
            }
            ISelectionService selection = panel.Context.Services.Selection;
            return selection.SelectionCount == 1 && selection.PrimarySelection == result.ModelHit;
        }
        
        private static bool TestShouldStartGesture(ObraFenPanel panel, MouseButtonEventArgs e, DesignPanelHitTestResult result) {
            if (!MouseCursorHelper.IsLeftButtonClicked(e) && !MouseCursorHelper.IsRightButtonDown(e)) {
                return false;
            }
            if (e.ClickCount != 1) {
                return false;
            }
            ISelectionService selection = panel.Context.Services.Selection;
            return selection.SelectionCount == 1 && selection.PrimarySelection == result.ModelHit;
        }
        
        protected void ApplySelectionModifiers(ObraFenPanel panel, MouseButtonEventArgs e, DesignItem item) {
            // When neither the left button is clicked nor the right button is down, both the
            // selection and preserveSelection stay as they were.
            if (!MouseCursorHelper.IsLeftButtonClicked(e) && !MouseCursorHelper.IsRightButtonDown(e)) {
                return;
            }
            if (GroupElementsCommand.IsInGroup(item)) {
                SelectGroup(panel, item, MouseCursorHelper.IsRightButtonDown(e));
            } else {
                preserveSelection = false;
                UpdateSelectedItems(panel, item);
            }
        }
        
        private void SelectGroup(ObraFenPanel panel, DesignItem item, bool rightButtonDown) {
            DesignItem groupItem = GroupElementsCommand.FindGroupAncestor(item);
            if (groupItem == null) {
                // IsInGroup reported a group, but no ancestor was found, so the click cannot be
                // redirected.
                throw new System.ArgumentNullException("rootGroupItem");
            }
            ISelectionService selection = panel.Context.Services.Selection;
            // For example, a left click on a member of an unselected group gives false, while a
            // right click or an already selected group gives true.
            preserveSelection = rightButtonDown || selection.IsComponentSelected(groupItem);
            UpdateSelectedItems(panel, groupItem);
        }
        
        private static void UpdateSelectedItems(ObraFenPanel panel, DesignItem item) {
            ISelectionService selection = panel.Context.Services.Selection;
            // With no modifier keys and the item already selected, the multi-selection is kept and
            // the item moved to the front as primary: selection [A, B, C] clicked on B becomes [B,
            // A, C]. Otherwise the item is passed alone with SelectionTypes.Auto.
            if (selection.IsComponentSelected(item) && Keyboard.Modifiers == ModifierKeys.None) {
                List<DesignItem> items = selection.SelectedItems.ToList();
                items.Remove(item);
                items.Insert(0, item);
                selection.SetSelectedComponents(items, SelectionTypes.Primary);
            } else {
                selection.SetSelectedComponents(new DesignItem[] { item }, SelectionTypes.Auto);
            }
        }
        
        protected void StartMouseGesture(ObraFenPanel panel, MouseButtonEventArgs e, DesignItem item, bool wasSelected) {
            if (!MouseCursorHelper.IsLeftButtonClicked(e)) {
                return;
            }
            // The gesture starts only if the item itself, or its group ancestor for a grouped
            // item, is selected once the modifiers have run.
            if (!panel.Context.Services.Selection.IsComponentSelected(item) && !IsGroupSelected(panel, item)) {
                return;
            }
            // preserveSelection here is whatever the most recent ApplySelectionModifiers call
            // left.
            new SelectOrDragGesture(item, MouseCursorHelper.IsLeftDoubleClick(e), preserveSelection, ComponentLockManager.IsItemLocked(item, true), wasSelected).Start(panel, e);
        }
        
        private static bool IsGroupSelected(ObraFenPanel panel, DesignItem item) {
            if (!GroupElementsCommand.IsInGroup(item)) {
                return false;
            }
            ISelectionService selection = panel.Context.Services.Selection;
            DesignItem groupItem = GroupElementsCommand.FindGroupAncestor(item);
            // Throws for the same reason as SelectGroup when a grouped item has no group ancestor.
            if (groupItem == null) {
                throw new System.ArgumentNullException("rootGroupItem");
            }
            return selection.IsComponentSelected(groupItem);
        }
    }
}
