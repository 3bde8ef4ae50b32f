/*
 * Handles a mouse gesture on a design item that either acts as a click or starts a WPF
 * drag-and-drop of the unlocked selected items. If the mouse comes up before any drag has started,
 * constructor flags decide whether the item's settings open or its group and edit selection are
 * updated, and the gesture then stops. When a drag starts, unless uniform drag is set, the items
 * and the mouse offset from their combined bounds go into a data object for DoDragDrop. Adorner
 * hit testing is off for the drag's duration, and pressing the right button cancels the drag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Services;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Hmi.Locating;
namespace Designer.Gestures
{
	class DesignItemDragGesture : ClickOrDragMouseGesture
	{
		readonly DesignItem designItem;
		readonly bool cancelOnCTRL;
		readonly bool uniformDrag;
		readonly bool cancelOnSelectionNeed;
		readonly bool cancelOnEditSelectionNeed;

		public DesignItemDragGesture(DesignItem clickedOn, bool cancelOnCTRL, bool cancelOnSelectionNeed, bool uniformDrag, bool cancelOnEditSelectionNeed)
		{
			if (clickedOn == null)
				throw new ArgumentNullException("clickedOn");

			this.designItem = clickedOn;
			this.positionRelativeTo = (IInputElement)clickedOn.Services.DesignPanel;
			this.cancelOnSelectionNeed = cancelOnSelectionNeed;
			this.cancelOnCTRL = cancelOnCTRL;
			this.uniformDrag = uniformDrag;
			this.cancelOnEditSelectionNeed = cancelOnEditSelectionNeed;
		}

		private IEnumerable<DesignItem> SelectedItems
		{
			get
			{
				// Locked items are filtered out here, so they never travel with a drag.
				return DesignItemExtension.OnlyUnLockedItems(this.designItem.Services.Selection.SelectedItems);
			}
		}

		protected override void OnDragStarted(MouseEventArgs e)
		{
			// With uniform drag set, nothing is dragged, and mouse up then does nothing either,
			// because it only acts when no drag has started.
			if (uniformDrag) {
				return;
			}

			HandleDragStart(e);
		}

		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (!hasDragStarted) {
				if (cancelOnCTRL) {
					SettingOperation.ShowSetting(designItem, (ILocator)null);
				}
				else {
					this.HandleSelectionOrCTRLPress();
					this.HandleSettingOpenOperation();
				}
			}
			this.Stop();
		}

		void HandleSettingOpenOperation()
		{
			if (!cancelOnEditSelectionNeed) return;

			var editSelectionService = designPanel.Context.Services.GetService<FenviDor.GraphicsDesigner.Services.IEditSelectionService>();

			if (!editSelectionService.IsComponentSelected(designItem))
				editSelectionService.SetSelectedComponent(designItem);
		}

		void HandleSelectionOrCTRLPress()
		{
			if (!cancelOnSelectionNeed) return;

			var selectableItem = (DesignItem)DesignItemGroupHelper.GetSelectableItem(designItem);
			// The click only refines the selection when the item's selectable item is already
			// selected; it then group-selects the clicked item itself, unless it is already
			// group-selected.
			if (!designPanel.Context.Services.Selection.IsComponentSelected(selectableItem)) return;

			var groupSelectionService = ServiceContainerExtension.GetGroupSelectionService(designPanel.Context.Services);

			if (groupSelectionService.IsComponentSelected(designItem)) return;

			groupSelectionService.SetSelectedComponent(designItem, false);
		}

		void HandleDragStart(MouseEventArgs e)
		{
			var x = this.designItem.Services.DesignPanel as UIElement;

			DataObject d = new DataObject();
			var items = SelectedItems.ToList();
			var groudBounds = items.GetBounds();

			var mousePoint = e.GetPosition((IInputElement)designItem.Context.RootItem.View);
			// This is the mouse offset from the top-left of the items' combined bounds: a mouse at
			// (150,80) with bounds at (100,50) gives (50,30).
			var actualPoint = mousePoint - groudBounds.Location;
			var relativePoint = new Point(actualPoint.X, actualPoint.Y);
			var ddd = new DragDropMoveData(items, relativePoint, false);
			d.SetData(typeof(DragDropMoveData), ddd);

			// DoDragDrop blocks until the drag ends, and the finally block restores hit testing
			// even if it throws.
			designItem.Services.DesignPanel.IsAdornerLayerHitTestVisible = false;
			try {
				x.QueryContinueDrag += OnQueryContinueDrag;

				System.Windows.DragDrop.DoDragDrop(x, d, DragDropEffects.Copy | DragDropEffects.Move);

				x.QueryContinueDrag -= OnQueryContinueDrag;
			}
			finally {
				designItem.Services.DesignPanel.IsAdornerLayerHitTestVisible = true;
			}
		}

		static void OnQueryContinueDrag(object sender, QueryContinueDragEventArgs e)
		{
			// Pressing the right button during a drag cancels it and suspends the panel's context
			// menu.
			if ((e.KeyStates & DragDropKeyStates.RightMouseButton) == DragDropKeyStates.RightMouseButton) {
				e.Handled = true;
				e.Action = DragAction.Cancel;
				DragDropHelper.SuspendRightMenuContext(sender as UIElement);
			}
		}
	}
}
