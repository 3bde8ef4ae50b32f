/*
 * Runs a WPF drag-and-drop move of one design item from its design panel, and lets mouse and key
 * state decide whether the drag drops, cancels or continues. StartDragMove hooks QueryContinueDrag
 * and turns off adorner hit testing for the blocking DoDragDrop call, then restores both.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

namespace DesignItemDragDrop
{
    class DesignItemDragMove
    {
        private readonly DesignItem itemToMove;
        public DesignItemDragMove(DesignItem itemToMove)
        {
            if (itemToMove == null) 
                throw new ArgumentNullException("itemToMove");
            this.itemToMove = itemToMove;
        }
        public void StartDragMove()
        {
            var panel = itemToMove.Services.DesignPanel;
            var dragSource = itemToMove.Services.DesignPanel as UIElement;
            if (dragSource == null) 
                throw new ArgumentNullException("panel");
            // The payload holds only this item and a default (0,0) point.
            var dragInfo = new DragDropMoveData(new DesignItem[] { itemToMove }, new System.Windows.Point(), true);
            var dataObject = new DataObject();
            dataObject.SetData(typeof(DragDropMoveData), dragInfo);
            dragSource.QueryContinueDrag += OnQueryContinueDrag;
            // Restored in the finally block even if DoDragDrop throws.
            panel.IsAdornerLayerHitTestVisible = false;
            try
            {
                DragDrop.DoDragDrop(dragSource, dataObject, DragDropEffects.Move);
            }
            finally
            {
                panel.IsAdornerLayerHitTestVisible = true;
                dragSource.QueryContinueDrag -= OnQueryContinueDrag;
            } 
        }
        private void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            // Marking the event handled makes WPF use the Action set here.
            e.Handled = true;
            // Key states are compared with ==, so Left plus Ctrl falls through to the last branch
            // and continues unless Escape is pressed.
            if (e.KeyStates == DragDropKeyStates.LeftMouseButton)
            {
                e.Action = DragAction.Drop;
            }
            else if (e.KeyStates == DragDropKeyStates.RightMouseButton)
            {
                e.Action = DragAction.Cancel;
                // The sender is passed as a UIElement, or null if it is not one.
                DragDropHelper.SuspendRightMenuContext(sender as UIElement);
            }
            else if (e.EscapePressed)
            {
                e.Action = DragAction.Cancel;
            }
            else
            {
                e.Action = DragAction.Continue;
            }
        }
    }
}
