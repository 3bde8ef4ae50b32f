/*
 * Handles pointer-tool mouse-down on a design item. It first updates the selection, sending clicks
 * on grouped items to their root group, and then starts a click-or-drag gesture when the item or
 * its root group is selected. Subclasses implement HandleSelectionMouseDown, and each protected
 * routing helper runs select-then-gesture and marks the event handled. The keepSelection field is
 * written during selection and read when the gesture starts, so selection must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using ICSharpCode.WpfDesign.Extensions;
using FenviDor.GraphicsDesigner.Services;
using App.Grouping;
using CursorHelpers;
using DesignerGestures;

namespace SelectionBehaviors
{
    internal abstract class SelectionPointerBehavior : BehaviorExtension, IHandlePointerToolMouseDown
    {
        /// <summary>
        /// Passed to ClickOrDragGesture. It is true after a right click on a grouped item or a
        /// click whose root group was already selected, and false after any ungrouped left or right
        /// click.
        /// </summary>
        private bool keepSelection;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registering under IHandlePointerToolMouseDown lets lookups of that behavior on this
            // item find this object.
            ExtendedItem.AddBehavior(typeof(IHandlePointerToolMouseDown), this);
        }

        #region IHandlePointerToolMouseDown 成员

        public abstract void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result);

        protected void RouteSelectionClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            var element = result.ModelHit;
            this.SelectItemOnClick(designPanel, e, element);
            this.BeginMouseGesture(designPanel, e, element, false);
            e.Handled = true;
        }

        protected void HandleEditMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Computed before SelectItemOnClick changes anything. It is true only for a single
            // left click on the item that was already the one and only selection, and it is
            // forwarded as afterLeftMouseUp.
            bool afterMouseUp = TestSoleSelectionClick(designPanel, e, result);
            this.SelectItemOnClick(designPanel, e, result.ModelHit);
            this.BeginMouseGesture(designPanel, e, result.ModelHit, afterMouseUp);
            e.Handled = true;
        }

        protected void HandleEditSelectionClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            this.SelectItemOnClick(designPanel, e, result.ModelHit);
            // Tested after selection has run. A single click on an unselected ungrouped item
            // leaves it as the sole primary, so it also becomes the edit selection. For a grouped
            // member, the root group is primary, so this is false.
            if (TestSelectionDragStart(designPanel, e, result))
            {
                IEditSelectionService _editService = designPanel.Context.Services.GetService<IEditSelectionService>();
                if (!_editService.IsComponentSelected(result.ModelHit))
                {
                    _editService.SetSelectedComponent(result.ModelHit);
                }
            }
            this.BeginMouseGesture(designPanel, e, result.ModelHit, false);
            e.Handled = true;
        }

        private static bool TestSoleSelectionClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            if (!CursorHelper.IsLeftButtonEvent(e))
            {
                return false;
            }
            if (e.ClickCount != 1)
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            if (selectionService.SelectionCount != 1)
            {
                return false;
            }
            return selectionService.PrimarySelection == result.ModelHit;
        }

        private static bool TestSelectionDragStart(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result)
        {
            // Unlike TestSoleSelectionClick, a right-button click also passes here.
            if (!CursorHelper.IsLeftButtonEvent(e) && !CursorHelper.IsRightButtonClick(e))
            {
                return false;
            }
            if (e.ClickCount != 1)
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            if (selectionService.SelectionCount != 1)
            {
                return false;
            }
            return selectionService.PrimarySelection == result.ModelHit;
        }

        protected void SelectItemOnClick(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignItem element)
        {
            if (!CursorHelper.IsLeftButtonEvent(e) && !CursorHelper.IsRightButtonClick(e))
            {
                return;
            }
            if (GroupElementsCommand.IsInGroup(element))
            {
                // A right click always keeps the selection for grouped items. A left click keeps
                // it only if the root group was already selected.
                this.SelectRootGroup(designPanel, element, CursorHelper.IsRightButtonClick(e));
            }
            else
            {
                this.keepSelection = false;
                UpdateSelection(designPanel, element);
            }
        }

        #endregion

        private void SelectRootGroup(ObraFenPanel designPanel, DesignItem element, bool keep)
        {
            DesignItem rootGroupItem = GroupElementsCommand.FindGroupAncestor(element) as DesignItem;
            // Any item that IsInGroup reports as grouped must resolve to a DesignItem ancestor, or
            // the click throws.
            if (rootGroupItem == null) throw new ArgumentNullException("rootGroupItem");
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            // keepSelection is set here for grouped items and cleared on clicks of ungrouped items.
            // It is true for right clicks or when the root group was already selected.
            this.keepSelection = keep || selectionService.IsComponentSelected(rootGroupItem);
            UpdateSelection(designPanel, rootGroupItem);
        }

        private static void UpdateSelection(ObraFenPanel designPanel, DesignItem element)
        {
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            // With no modifier keys, clicking an already selected item keeps the whole selection
            // and only moves the item to the front as primary. For example, clicking C in [A,B,C]
            // gives [C,A,B].
            if (selectionService.IsComponentSelected(element) && Keyboard.Modifiers == ModifierKeys.None)
            {
                List<DesignItem> items = selectionService.SelectedItems.ToList();
                items.Remove(element);
                items.Insert(0, element);
                selectionService.SetSelectedComponents(items, SelectionTypes.Primary);
            }
            else
            {
                // Otherwise the element goes alone with SelectionTypes.Auto, leaving it to the
                // selection service to decide how held modifiers combine it with the current
                // selection.
                selectionService.SetSelectedComponents(new DesignItem[] { element }, SelectionTypes.Auto);
            }
        }

        protected void BeginMouseGesture(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignItem element, bool afterLeftMouseUp)
        {
            // Right clicks end after selection, so no gesture starts for them.
            if (!CursorHelper.IsLeftButtonEvent(e)) return;
            // After a click on a group member, the root group rather than the member is selected,
            // so the second check lets a drag start from any member.
            if (designPanel.Context.Services.Selection.IsComponentSelected(element) || CheckRootGroupSelected(designPanel, element))
            {
                // The gesture gets the clicked member itself, whether this is a left double click,
                // and that member's editor context.
                new ClickOrDragGesture(element, CursorHelper.IsLeftDoubleClick(e), this.keepSelection, PropertyEditorService.GetEditorContext(element, true), afterLeftMouseUp).Start(designPanel, e);
            }
        }

        private static bool CheckRootGroupSelected(ObraFenPanel designPanel, DesignItem element)
        {
            if (!GroupElementsCommand.IsInGroup(element))
            {
                return false;
            }
            ISelectionService selectionService = designPanel.Context.Services.Selection;
            DesignItem rootGroupItem = GroupElementsCommand.FindGroupAncestor(element) as DesignItem;
            if (rootGroupItem == null) throw new ArgumentNullException("rootGroupItem");
            return selectionService.IsComponentSelected(rootGroupItem);
        }
    }
}
