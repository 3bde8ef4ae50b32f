/*
 * Runs a mouse-driven move of one design item through WPF drag and drop, without waiting for a
 * drag gesture. BeginDragMove packs the item into a DataObject, hooks a QueryContinueDrag handler
 * on the design panel, and blocks in DoDragDrop. While it waits, the handler decides each step:
 * the item drops on a left click and the move is cancelled on a right click or Escape.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using DataObject = System.Windows.DataObject;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

namespace DesignItemDragDrop
{
	internal class DesignItemDragMover
	{
        readonly DesignItem _itemToMove;

		/// <summary>
		/// Creates a new instance of DesignItemDragMover
		/// </summary>
		/// <param name="itemToMove">The item to eventually move. May not be null.</param>
        public DesignItemDragMover(DesignItem itemToMove)
        {
            if (itemToMove == null)
            {
                throw new ArgumentNullException("itemToMove");
            }
            
            _itemToMove = itemToMove;
		}
		
		/// <summary>
		/// Starts a move operation immidiately.
		/// </summary>
		public void BeginDragMove()
		{
			var panel = _itemToMove.Services.DesignPanel as UIElement;
			if (panel == null)
			{
				throw new ArgumentNullException("panel");
			}
			
			var moveData = new DragDropMoveData(new[] { _itemToMove }, new Point(), true);
			DataObject dataObject = new DataObject();
			// The data is keyed by its own type, so drop handling reads it back by asking for
			// DragDropMoveData.
			dataObject.SetData(typeof(DragDropMoveData), moveData);

			panel.QueryContinueDrag += panel_QueryContinueDrag;
			
			// The finally block turns adorner hit testing back on and unhooks the handler, even if
			// DoDragDrop throws.
			_itemToMove.Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
			
			try
			{
				// DoDragDrop returns only after the handler sets Drop or Cancel.
				System.Windows.DragDrop.DoDragDrop(
					panel, dataObject, System.Windows.DragDropEffects.Move);
			}
			finally
			{
				_itemToMove.Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
				panel.QueryContinueDrag -= panel_QueryContinueDrag;
			}
		}
		
		/// <summary>
		/// 因为托拽过程有可能使用右键菜单 所以只要是左右键污染的结果就应该不进行菜单操作
		/// </summary>
		/// <param name="panel"></param>
		/// <param name="e"></param>
		private void panel_QueryContinueDrag(object panel, QueryContinueDragEventArgs e)
		{
			e.Handled = true;
			
			// The check uses equality, so it matches the left button alone. If a modifier key is
			// also held, the code falls through to Continue.
			if (e.KeyStates == DragDropKeyStates.LeftMouseButton)
			{
				e.Action = DragAction.Drop;
				return;
			}
			
			if (e.KeyStates == DragDropKeyStates.RightMouseButton)
			{
				e.Action = DragAction.Cancel;
				DragDropHelper.SuspendRightMenuContext(panel as UIElement);
				return;
			}

			e.Action = e.EscapePressed ? DragAction.Cancel : DragAction.Continue;
		}
	}
}
