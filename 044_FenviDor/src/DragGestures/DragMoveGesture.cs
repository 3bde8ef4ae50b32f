/*
 * Turns a mouse press on a design item into either a click or a drag. If the button is released
 * before a drag begins, it either opens the item's settings or updates the group and edit
 * selections. Once a drag starts, the selected unlocked items and the pointer's offset from their
 * bounding rectangle go to WPF drag-and-drop. While the drag runs, the adorner layer ignores hit
 * tests, and pressing the right button cancels the drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ContinuousLinq;

using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Controls;
using ICSharpCode.WpfDesign.Designer.Services;

using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;

namespace DragGestures
{
    class DragMoveGesture : ICSharpCode.WpfDesign.Designer.Services.ClickOrDragMouseGesture
    {
        private readonly object clickedOn;
        private readonly bool moveClickedOnItem;
        private readonly bool shouldChangeSelection;
        private readonly bool preventUnselect;
        private readonly bool selectClickedOnItem;

        /// <summary>
        /// The flags b, d, e and f are stored in that order. A null item throws before any field is
        /// set, and the inherited positionRelativeTo is set to the item's design panel.
        /// </summary>
        public DragMoveGesture(DesignItem clickedOn, bool b, bool d, bool e, bool f)
        {
            if (clickedOn != null)
            {
                this.clickedOn = clickedOn;
                moveClickedOnItem = b;
                shouldChangeSelection = d;
                this.preventUnselect = e;
                selectClickedOnItem = f;
                positionRelativeTo = clickedOn.Services.DesignPanel as IInputElement;
                return;
            }

            throw new ArgumentNullException("clickedOn");
        }

        private static IEnumerable<DesignItem> GetSelectedUnlockedItems(object item)
        {
            return ((DesignItem)item).Services.Selection.SelectedItems.OnlyUnLockedItems();
        }

        protected override void OnDragStarted(MouseEventArgs e)
        {
            // When preventUnselect is set, a drag does nothing, so the press cannot move items.
            if (this.preventUnselect)
            {
                return;
            }

            this.OnDragStartedCore(e);
        }

        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // No drag means this was a plain click; in either case Stop ends the gesture
            // afterwards.
            if (!hasDragStarted)
            {
                if (moveClickedOnItem)
                {
                    SettingOperation.ShowSetting((DesignItem)clickedOn);
                }
                else
                {
                    this.OnClick();
                    this.OnEditClick();
                }
            }

            this.Stop();
        }

        private void OnClick()
        {
            // This local holds the context's service container, not the panel itself.
            var designPanel = this.designPanel.Context.Services;
            if (!shouldChangeSelection)
            {
                return;
            }

            var item = (DesignItem)ItemResolver.Resolve(clickedOn);
            // The group selection changes only when the resolved item is already in the main
            // selection.
            if (designPanel.Selection.IsComponentSelected(item) == false)
            {
                return;
            }

            var groupService = designPanel.GetGroupSelectionService();
            if (groupService.IsComponentSelected((DesignItem)clickedOn) == false)
            {
                groupService.SetSelectedComponent((DesignItem)clickedOn, false);
            }
        }

        private void OnEditClick()
        {
            if (selectClickedOnItem)
            {
                var editService = this.designPanel.Context.Services.GetService<IEditSelectionService>();
                if (!editService.IsComponentSelected((DesignItem)clickedOn))
                {
                    editService.SetSelectedComponent((DesignItem)clickedOn);
                }
            }
        }

        void OnDragStartedCore(MouseEventArgs e)
        {
            var sourceDepObj = ((DesignItem)clickedOn).Services.DesignPanel as DependencyObject;

            DataObject dobj = new DataObject();
            // Materialized once, so the bounds and the drag payload use the same items.
            var selectedItems = GetSelectedUnlockedItems(clickedOn).ToList();
            Rect r = BoundsCalculator.GetPadRect(selectedItems);

            // The pointer is measured against the root view, minus the rectangle's corner. For
            // example, a pointer at (150,80) and a rectangle at (100,50) give a grab offset of
            // (50,30).
            Vector mVec = e.GetPosition(((DesignItem)clickedOn).Context.RootItem.View) - r.Location;
            Point mPoint = new Point(mVec.X, mVec.Y);
            DragDropMoveData dragDropMoveData = new DragDropMoveData(selectedItems, mPoint, false);
            dobj.SetData(typeof(DragDropMoveData), dragDropMoveData);
            ((DesignItem)clickedOn).Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
            // The finally block makes the adorner layer hit-testable again even if the drag
            // throws.
            try
            {
                var uiEmt = sourceDepObj as UIElement;
                uiEmt.QueryContinueDrag += HandleQueryContinueDrag;
                // DoDragDrop blocks until the drop completes or is cancelled.
                DragDrop.DoDragDrop(uiEmt, dobj, DragDropEffects.Copy | DragDropEffects.Move);
                uiEmt.QueryContinueDrag -= HandleQueryContinueDrag;
            }
            finally
            {
                ((DesignItem)clickedOn).Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
            }
        }

        private static void HandleQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // A right button press during the drag cancels it and suspends the element's
            // right-click context menu.
            if ((e.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                e.Handled = true;
                e.Action = DragAction.Cancel;
                DragDropHelper.SuspendRightMenuContext(sender as UIElement);
            }
        }
    }
}
