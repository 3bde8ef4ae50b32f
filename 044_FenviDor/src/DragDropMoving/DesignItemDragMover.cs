/*
 * Starts a WPF drag-and-drop move for a single design item on its design panel. StartDrag wraps
 * the item in a DragDropMoveData payload with snap lines on and a zero offset. It then blocks in
 * DoDragDrop while ContinueDragHandler decides on each poll whether to drop, cancel or continue.
 * Adorner hit testing is turned off and the handler is attached only for the length of that call.
 */
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
namespace DragDropMoving
{
    internal class DesignItemDragMover
    {
        readonly DesignItem itemToMove;
        public DesignItemDragMover(DesignItem itemToMove)
        {
            if (itemToMove == null)
                throw new System.ArgumentNullException("itemToMove");
            this.itemToMove = itemToMove;
        }        
        public void StartDrag()
        {
            UIElement panel = itemToMove.Services.DesignPanel as UIElement;
            bool useSnapLines = true;
            // The payload is stored under DragDropHelper.DragDropMoveType, so a drop target has to
            // ask for that format to read it.
            DragDropMoveData ddd = new DragDropMoveData(new DesignItem[] { itemToMove }, new System.Windows.Point(0,0), useSnapLines);
            DataObject dataObject = new DataObject();
            dataObject.SetData(DragDropHelper.DragDropMoveType, ddd);
            if (panel == null)
                throw new System.ArgumentNullException("panel");
            try
            {
                // The finally block restores adorner hit testing and detaches the handler even
                // when the drag throws, so neither state outlives one drag.
                itemToMove.Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
                panel.QueryContinueDrag += this.ContinueDragHandler;
                DragDrop.DoDragDrop(panel, dataObject, DragDropEffects.Move);
            }
            finally
            {
                itemToMove.Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
                panel.QueryContinueDrag -= this.ContinueDragHandler;
            }
        }
                
        void ContinueDragHandler(object sender, QueryContinueDragEventArgs e)
        {
            e.Handled = true;
            // KeyStates is compared for exact equality, so a button held together with a modifier
            // key falls through to the later checks.
            if (e.KeyStates == DragDropKeyStates.LeftMouseButton)
            {
                e.Action = DragAction.Drop;
                return;
            }
            else if (e.KeyStates == DragDropKeyStates.RightMouseButton)
            {
                e.Action = DragAction.Cancel;
                // A right-button cancel also calls SuspendRightMenuContext on the panel that
                // raised the event.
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
