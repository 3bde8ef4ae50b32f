/*
 * Turns a press on a design item into either a click or a drag. On release without a drag, an
 * editable vector opens its settings; any other item may update the group selection and then the
 * edit selection. On a drag, the unlocked selected items are packed into a WPF drag-and-drop move.
 * The clicked item and the flags set in the constructor steer both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using App.Grouping;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;

namespace DesignerGestures
{

    internal class ClickOrDragGesture : ClickOrDragMouseGesture
    {
        /// <summary>
        /// Throws on a null item; each flag turns off one branch of the click or drag handling.
        /// </summary>
        public ClickOrDragGesture(DesignItem clickedOn, bool isEditableVector, bool changesSelection, bool moveView, bool changesEditSelection)
        {
            if (clickedOn == null) throw new ArgumentNullException(nameof(clickedOn));
            this.clickedOn = clickedOn;
            this.isEditableVector = isEditableVector;
            this.changesSelection = changesSelection;
            this.shouldMoveView = moveView;
            this.changesEditSelection = changesEditSelection;
            // Pointer positions for the gesture are taken relative to the item's design panel.
            positionRelativeTo = (IInputElement)clickedOn.Services.DesignPanel;
        }
        /// <summary>
        /// Kept as object and cast back to DesignItem at each use.
        /// </summary>
        private readonly object clickedOn;
        private readonly bool isEditableVector;
        private readonly bool changesSelection;
        private readonly bool shouldMoveView;
        private readonly bool changesEditSelection;

        /// <summary>
        /// Locked items are filtered out, so they never take part in a drag.
        /// </summary>
        static IEnumerable<DesignItem> GetSelectedItems(object clickedOn) => ((DesignItem)clickedOn).Services.Selection.SelectedItems.OnlyUnLockedItems();

        protected override void OnDragStarted(MouseEventArgs e)
        {
            // While the view is being moved, a drag starts no drag-and-drop.
            if (shouldMoveView) return;

            StartDrag(e);
        }

        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A release with no drag counts as a click.
            if (!hasDragStarted)
            {
                if (isEditableVector)
                {
                    SettingOperation.ShowSetting((DesignItem)clickedOn, null);
                }
                else
                {
                    ChangeSelection();
                    DoChangeSelection();
                }
            }
            // Stop runs for both clicks and drags.
            Stop();
        }

        private void ChangeSelection()
        {
            if (!changesSelection) return;

            // The group selection changes only when the clicked item's group ancestor is already
            // selected and the clicked item is not yet group-selected.
            var item = (DesignItem)GroupElementsCommand.FindGroupAncestor(clickedOn);

            if (!designPanel.Context.Services.Selection.IsComponentSelected(item)) return;

            var groupSelection = designPanel.Context.Services.GetGroupSelectionService();
            if (groupSelection.IsComponentSelected((DesignItem)clickedOn)) return;

            groupSelection.SetSelectedComponent((DesignItem)clickedOn, false);
        }

        private void DoChangeSelection()
        {
            if (!changesEditSelection) return;
            var editSelectionService = designPanel.Context.Services.GetService<IEditSelectionService>();
            // An item that is already selected is not set again.
            if (editSelectionService.IsComponentSelected((DesignItem)clickedOn)) return;
            editSelectionService.SetSelectedComponent((DesignItem)clickedOn);
        }

        private void StartDrag(MouseEventArgs e)
        {
            var items = GetSelectedItems(clickedOn).ToList();

            var selectRect = BoundsHelpers.BoundsCalculator.GetBoundingRect(items);

            var position = e.GetPosition(((DesignItem)clickedOn).Context.RootItem.View);

            // This is the grab point inside the selection bounds: a pointer at (150,80) over
            // bounds starting at (100,50) gives an offset of (50,30).
            var position2 = position - selectRect.Location;

            var offset = new Point(position2.X, position2.Y);
            DragDropMoveData moveData = new DragDropMoveData(items, offset, false);

            UIElement placementTarget = ((DesignItem)this.clickedOn).Services.DesignPanel as UIElement;

            ((ObraFenPanel)((DesignItem)this.clickedOn).Services.DesignPanel).IsAdornerLayerHitTestVisible = false;

            // Adorner hit testing is off while dragging, and the finally block turns it back on
            // even if the drag throws.
            try
            {
                placementTarget.QueryContinueDrag += QueryContinueDragEventHandler;

                DataObject dataObject = new DataObject();
                dataObject.SetData(typeof(DragDropMoveData), moveData);

                // DoDragDrop blocks until the drop ends, so the handler is attached only for this
                // one drag.
                DragDrop.DoDragDrop(placementTarget, dataObject, DragDropEffects.Copy | DragDropEffects.Move);

                placementTarget.QueryContinueDrag -= QueryContinueDragEventHandler;
            }
            finally
            {
                ((ObraFenPanel)((DesignItem)this.clickedOn).Services.DesignPanel).IsAdornerLayerHitTestVisible = true;
            }
        }

        private static void QueryContinueDragEventHandler(object sender, QueryContinueDragEventArgs e)
        {
            // Pressing the right button during a drag cancels it.
            if ((e.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
            {
                e.Handled = true;
                e.Action = DragAction.Cancel;
            }
            // Called on every query, whatever keys are down.
            DragDropHelper.SuspendRightMenuContext(sender as UIElement);
        }
    }
}
