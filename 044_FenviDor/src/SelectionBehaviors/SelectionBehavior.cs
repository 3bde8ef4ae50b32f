/*
 * Handles a pointer-tool mouse-down on a design item. It first updates the selection, picking the
 * outermost group when the item is grouped. It may then set the edit selection, and finally starts
 * a GroupDragMoveGesture when the item or its group is selected. Derived classes implement
 * HandleSelectionMouseDown and pick one of the three Process methods. OnInitialized registers the
 * instance on its extended item. The seriesSelectionMode field is written while selecting and read
 * when the gesture starts, so SelectItemOnMouseDown must run before StartMouseGesture.
 */
namespace SelectionBehaviors
{
    using FenviDor.GraphicsDesigner.Services;
    using GroupGraphics;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;

    internal abstract class SelectionBehavior : BehaviorExtension, IHandlePointerToolMouseDown
    {
        /// <summary>
        /// True after a grouped item is context-clicked or clicked while its root group was already
        /// selected; false after clicking an ungrouped item.
        /// </summary>
        private bool seriesSelectionMode;

        public abstract void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result);
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registered under the interface type so the pointer tool can find this behaviour on
            // the item and call HandleSelectionMouseDown.
            base.ExtendedItem.AddBehavior(typeof(IHandlePointerToolMouseDown), this);
        }

        protected void ProcessMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            DesignItem clickedItem = result.ModelHit;
            this.SelectItemOnMouseDown(designPanel, e, clickedItem);
            this.StartMouseGesture(designPanel, e, clickedItem, false);
            e.Handled = true;
        }

        protected void ProcessMouseDownAndSelect(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Read before SelectItemOnMouseDown changes the selection, so it reports whether the
            // item was already the only selected item before this click.
            bool wasSelected = CheckSelectionClick(designPanel, e, result);
            this.SelectItemOnMouseDown(designPanel, e, result.ModelHit);
            this.StartMouseGesture(designPanel, e, result.ModelHit, wasSelected);
            e.Handled = true;
        }

        protected void ProcessEditMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            this.SelectItemOnMouseDown(designPanel, e, result.ModelHit);
            // Runs after the selection update, so it tests the updated selection rather than the
            // state before the click.
            if (CheckEditSelectionClick(designPanel, e, result))
            {
                IEditSelectionService editSelection = designPanel.Context.Services.GetService<IEditSelectionService>();
                if (!editSelection.IsComponentSelected(result.ModelHit))
                {
                    editSelection.SetSelectedComponent(result.ModelHit);
                }
            }
            this.StartMouseGesture(designPanel, e, result.ModelHit, false);
            e.Handled = true;
        }

        private static bool CheckSelectionClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Double clicks, where ClickCount is 2, and non-click events never count as a
            // selection click.
            if (!MouseEventHelpers.IsClickEvent(e) || e.ClickCount != 1)
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            return selectionService.SelectionCount == 1 && selectionService.PrimarySelection == result.ModelHit;
        }

        private static bool CheckEditSelectionClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            if (!MouseEventHelpers.IsClickEvent(e) && !MouseEventHelpers.IsContextClickEvent(e))
            {
                return false;
            }
            if (e.ClickCount != 1)
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            return selectionService.SelectionCount == 1 && selectionService.PrimarySelection == result.ModelHit;
        }

        protected void SelectItemOnMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignItem clickedItem)
        {
            if (!MouseEventHelpers.IsClickEvent(e) && !MouseEventHelpers.IsContextClickEvent(e))
            {
                return;
            }
            // Clicking an element inside a group selects the root group instead of the element
            // itself.
            if (GroupElementsCommand.HasGroupParent(clickedItem))
            {
                this.SelectGroupItem(designPanel, clickedItem, MouseEventHelpers.IsContextClickEvent(e));
            }
            else
            {
                this.seriesSelectionMode = false;
                ApplySelection(designPanel, clickedItem);
            }
        }

        private void SelectGroupItem(ObraFenPanel designPanel, DesignItem clickedItem, bool keepSeriesSelection)
        {
            DesignItem rootGroupItem = GroupElementsCommand.GetRootGroupItem(clickedItem);
            if (rootGroupItem == null)
            {
                // A grouped item with no root group breaks the grouping structure and aborts the
                // click.
                throw new ArgumentNullException("rootGroupItem");
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            // Checked before ApplySelection, so a first click on an unselected group gives false
            // and a second click on the same group gives true.
            this.seriesSelectionMode = keepSeriesSelection || selectionService.IsComponentSelected(rootGroupItem);
            ApplySelection(designPanel, rootGroupItem);
        }

        private static void ApplySelection(ObraFenPanel designPanel, DesignItem item)
        {
            ISelectionService selection = designPanel.Context.Services.Selection;
            // With no modifier keys, an already selected item keeps the multi-selection and moves
            // to the front as primary; for example, selection [A, B, C] with B clicked becomes [B,
            // A, C].
            if (selection.IsComponentSelected(item) && Keyboard.Modifiers == ModifierKeys.None)
            {
                List<DesignItem> selectedItems = selection.SelectedItems.ToList<DesignItem>();
                selectedItems.Remove(item);
                selectedItems.Insert(0, item);
                selection.SetSelectedComponents(selectedItems, SelectionTypes.Primary);
            }
            else
            {
                // Otherwise only this item is passed, and SelectionTypes.Auto leaves it to the
                // selection service to decide how it combines with the current selection.
                selection.SetSelectedComponents(new DesignItem[] { item }, SelectionTypes.Auto);
            }
        }

        protected void StartMouseGesture(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignItem clickedItem, bool wasSelected)
        {
            // Context clicks can change the selection but never start a drag.
            if (!MouseEventHelpers.IsClickEvent(e))
            {
                return;
            }
            // A drag starts only when the clicked item or its root group ends up selected.
            if (designPanel.Context.Services.Selection.IsComponentSelected(clickedItem) || CheckInSelectedGroup(designPanel, clickedItem))
            {
                // wasSelected tells the gesture whether the item was the sole primary selection
                // before this click; it is false for ProcessMouseDown and ProcessEditMouseDown.
                new GroupDragMoveGesture(clickedItem, MouseEventHelpers.IsGestureStart(e), this.seriesSelectionMode, PlacementHelper.GetOperationItems(clickedItem, true), wasSelected).Start(designPanel, e);
            }
        }

        private static bool CheckInSelectedGroup(ObraFenPanel designPanel, DesignItem clickedItem)
        {
            // Ungrouped items cannot be inside a selected group.
            if (!GroupElementsCommand.HasGroupParent(clickedItem))
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            DesignItem rootGroupItem = GroupElementsCommand.GetRootGroupItem(clickedItem);
            if (rootGroupItem == null)
            {
                throw new ArgumentNullException("rootGroupItem");
            }
            return selectionService.IsComponentSelected(rootGroupItem);
        }
    }
}
