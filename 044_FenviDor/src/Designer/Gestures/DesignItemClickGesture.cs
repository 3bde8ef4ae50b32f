/*
 * Turns a mouse press on a design item into either a click that changes settings or selection, or
 * a WPF drag-and-drop of the selected items. The base gesture decides when a drag has begun, and
 * OnDragStarted then runs the drag unless noDrag is set. If the button is released before any
 * drag, changeSelectionOnDragStart picks ShowSetting or the two selection updates. The panel's
 * adorner layer stops taking hit tests while the drag runs.
 */
#region Using directives
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign.Designer.Services;

using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

using Rect=System.Windows.Rect;
using Point=System.Windows.Point;
using Vector=System.Windows.Vector;
using DataObject=System.Windows.DataObject;
using UIAutomationProperties=System.Windows.Automation.AutomationProperties;
using System.Collections.Generic;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
#endregion

namespace Designer.Gestures
{
	/// <summary>
	/// Handles click and drag gestures on a design item.
	/// </summary>
	internal class DesignItemClickGesture : ClickOrDragMouseGesture
	{
		readonly object clickedOn;
		readonly bool changeSelectionOnDragStart, alwaysStartDrag;
		readonly bool noDrag;
		readonly bool dontStartMouseCaptureOnMovedDrag;

		public DesignItemClickGesture(DesignItem clickedOn, bool changeSelectionOnDragStart, bool alwaysStartDrag, bool noDrag, bool dontStartMouseCaptureOnMovedDrag)
		{
			if (clickedOn == null)
				throw new ArgumentNullException("clickedOn");

			this.clickedOn = clickedOn;
			this.changeSelectionOnDragStart = changeSelectionOnDragStart;
			this.alwaysStartDrag = alwaysStartDrag;
			this.noDrag = noDrag;
			this.dontStartMouseCaptureOnMovedDrag = dontStartMouseCaptureOnMovedDrag;
			// Pointer positions are measured against the design panel, so the cast requires that
			// panel to be an IInputElement.
			positionRelativeTo = (IInputElement)clickedOn.Services.DesignPanel;
		}

		static IEnumerable<DesignItem> GetDragItems(object obj)
		{
			// The drag takes the whole current selection, filtered by OnlyUnLockedItems, not only
			// the clicked item.
			return ((DesignItem)obj).Services.Selection.SelectedItems.OnlyUnLockedItems();
		}

		protected override void OnDragStarted(MouseEventArgs e)
		{
			if (noDrag)
				return;
			
			StartDragging(e);
		}

		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (!hasDragStarted)
			{
				if (changeSelectionOnDragStart)
				{
					SettingOperation.ShowSetting((DesignItem)clickedOn, null);
				}
				else
				{
					// Each update has its own flag guard, so a plain click may change neither
					// selection, either one, or both.
					UpdateGroupSelection();
					UpdateEditSelection();
				}
			}

			Stop();
		}

		void UpdateGroupSelection()
		{
			if (!alwaysStartDrag)
				return;

			DesignItem clickedOnItem = (DesignItem)clickedOn;
			// The group selection is changed only for an item the main selection already holds.
			if (!designPanel.Context.Services.Selection.IsComponentSelected(clickedOnItem))
				return;

			IGroupSelectionService groupSelection = designPanel.Context.Services.GetGroupSelectionService();
			if (!groupSelection.IsComponentSelected(clickedOnItem))
				groupSelection.SetSelectedComponent(clickedOnItem, false);
		}

		void UpdateEditSelection()
		{
			if (!dontStartMouseCaptureOnMovedDrag)
				return;

			IEditSelectionService selection = designPanel.Context.Services.GetService<IEditSelectionService>();
			DesignItem clickedOnItem = (DesignItem)clickedOn;
			if (!selection.IsComponentSelected(clickedOnItem))
				selection.SetSelectedComponent(clickedOnItem);
		}

		void StartDragging(MouseEventArgs e)
		{
			var itemsToMove = GetDragItems(clickedOn).ToList();
			var bounds = itemsToMove.CalcInViewBoundingRect();

			// This is the pointer's offset inside the selection's bounding rectangle: a pointer at
			// (50,40) over bounds at (30,10) gives a drag start point of (20,30).
			var offset = e.GetPosition(((DesignItem)clickedOn).Context.RootItem.View) - bounds.Location;

			var dragStartPoint = new Point(offset.X, offset.Y);

			var data = new DragDropMoveData(itemsToMove, dragStartPoint, false);

			(clickedOn as DesignItem).Services.DesignPanel.IsAdornerLayerHitTestVisible = false;

			var dragSource = (clickedOn as DesignItem).Services.DesignPanel as UIElement;
			try
			{
				var dataObject = new DataObject();
				// Drop targets find the move data by the full type name of DragDropMoveData.
				dataObject.SetData(typeof(DragDropMoveData).FullName, data);

				dragSource.QueryContinueDrag += OnQueryContinueDrag;
				// DoDragDrop does not return until the drop ends or is cancelled.
				var effects = System.Windows.DragDrop.DoDragDrop(dragSource, dataObject, DragDropEffects.Move | DragDropEffects.Copy);
				dragSource.QueryContinueDrag -= OnQueryContinueDrag;
			}
			finally
			{
				(clickedOn as DesignItem).Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
			}
		}

		static void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// Pressing the right button during a drag cancels it and marks the event handled.
			if((e.KeyStates&DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton)
			{
				e.Handled = true;
				e.Action = DragAction.Cancel;
				DragDropHelper.SuspendRightMenuContext(sender as UIElement);
			}
		}
	}
}
