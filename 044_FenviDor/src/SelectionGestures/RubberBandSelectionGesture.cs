/*
 * Drives a rubber-band selection on a designer container. While a drag is in progress, each mouse
 * move repositions the selection frame to span from the start point to the cursor. On mouse up
 * after a drag, it builds the normalized rectangle and hit-tests the container's visual tree with
 * it. It drops items whose view is not Visible, hands the rest to the selection extension service,
 * and then sets them as the selection. A click without a drag, or a drag that finds nothing,
 * selects the container instead.
 */
namespace SelectionGestures
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Media;
	using ICSharpCode.WpfDesign;
	using ICSharpCode.WpfDesign.Adorners;
	using ICSharpCode.WpfDesign.Designer.Services;
	using FenviDor.GraphicsDesigner;

	sealed class RubberBandSelectionGesture : ClickOrDragMouseGesture
	{
		/// <summary>
		/// Stored as object and cast back to DesignItem at every use.
		/// </summary>
		readonly object container;
		object adornerPanel;
		object selectionFrame;
		object adornerLayer;

		public RubberBandSelectionGesture(ICSharpCode.WpfDesign.DesignItem designItem)
		{
			this.container = designItem;
			// Every point is measured against the container's view, the same space the hit test
			// and the frame placement use.
			this.positionRelativeTo = (IInputElement)designItem.View;
		}

		// On mouse move: Drag the rectangle
		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(sender, e);
			if (this.hasDragStarted)
			{
				Point endPoint = e.GetPosition(this.positionRelativeTo);
				SetPlacement(endPoint);
			}
		}

		// Select all objects in the rectangle
		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if (this.hasDragStarted)
			{
				Point endPoint = e.GetPosition(this.positionRelativeTo);
				// Normalizes a drag in any direction: start (50,40) and end (10,100) give
				// Rect(10,40,40,60).
				Rect frameRect = new Rect(Math.Min(this.startPoint.X, endPoint.X), Math.Min(this.startPoint.Y, endPoint.Y), Math.Abs(this.startPoint.X - endPoint.X), Math.Abs(this.startPoint.Y - endPoint.Y));
				ICollection<DesignItem> items = GetChildDesignItemsInContainer(this.container, new RectangleGeometry(frameRect));
				RemoveHiddenItems(items);
				((SelectionServices.SelectionExtensionService)ServiceContainerExtension.GetSelectionExtensionService(((DesignItem)this.container).Context.Services)).ApplySelection(items);
				if (items.Count == 0)
				{
					// Keeps the selection from ever becoming empty after a drag that hits nothing.
					items.Add((DesignItem)this.container);
				}
				this.services.Selection.SetSelectedComponents(items, SelectionTypes.Auto);
			}
			else
			{
				this.services.Selection.SetSelectedComponents(new DesignItem[] { (DesignItem)this.container }, SelectionTypes.Auto);
			}
			// Runs in both branches, so every mouse up ends the gesture.
			this.Stop();
		}

		void RemoveHiddenItems(ICollection<DesignItem> items)
		{
			// ToList copies the matches first, so removing from items does not alter the sequence
			// being enumerated.
			foreach (DesignItem hiddenItem in items.Where(item => item.View.Visibility != Visibility.Visible).ToList())
			{
				items.Remove(hiddenItem);
			}
		}

		static ICollection<DesignItem> GetChildDesignItemsInContainer(object containerItem, object geometry)
		{
			DesignItem container = (DesignItem)containerItem;
			// A HashSet keeps an item reached through several visuals from being added twice.
			HashSet<DesignItem> resultItems = new HashSet<DesignItem>();
			var viewService = container.Services.View;
			HitTestFilterCallback filterPointCallback = 
			delegate(DependencyObject potentialHitTestTarget)
			{
				var frameworkElement = potentialHitTestTarget as FrameworkElement;
				if (frameworkElement == null) return HitTestFilterBehavior.Continue;
				// A selectable group lying fully inside the rectangle is added whole from the filter,
				// and the children of a selectable group are skipped, so items nested in it are
				// never selected one by one.
				if (frameworkElement is FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas) {
					DesignItem designItem = (DesignItem)viewService.GetModel(frameworkElement);
					if (ItemResolver.IsSelectable(designItem)) {
						// Maps the group's own bounds into container coordinates so they can be
						// compared with the rubber-band rectangle.
						Rect groupBounds = frameworkElement.TransformToAncestor((Visual)container.View).TransformBounds(new Rect(0, 0, frameworkElement.ActualWidth, frameworkElement.ActualHeight));
						if (((Geometry)geometry).Bounds.Contains(groupBounds))
							resultItems.Add(designItem);
						// Children are skipped even when the group is only partly covered, so such
						// a group contributes nothing.
						return HitTestFilterBehavior.ContinueSkipChildren;
					}
				}
				if (frameworkElement.ActualWidth == 0 || frameworkElement.ActualHeight == 0) {
					// if height or width are 0 get model for the element or its nearest parent
					DependencyObject parent = frameworkElement;
					DesignItem parentItem = null;
					while (parent != null) {
						parentItem = (DesignItem)viewService.GetModel(parent);
						if (parentItem != null)
							break;
						parent = VisualTreeHelper.GetParent(parent);
					}
					// The container itself is never added, and its children are still walked.
					if (parentItem == container)
						return HitTestFilterBehavior.Continue;
					resultItems.Add(parentItem);
					return HitTestFilterBehavior.ContinueSkipChildren;
				}
				return HitTestFilterBehavior.Continue;
			};
			HitTestResultCallback resultCallback = delegate(HitTestResult result) {
				// Only visuals lying wholly inside the rectangle count, so partly covered items
				// are not selected.
				if (((GeometryHitTestResult)result).IntersectionDetail == IntersectionDetail.FullyInside) {
					DependencyObject visualHit = result.VisualHit;
					DesignItem designItem = null;
					// Climbs the visual tree to the nearest visual that has a model.
					while (designItem == null && visualHit != null) {
						designItem = (DesignItem)viewService.GetModel(visualHit);
						if (designItem == null)
							visualHit = VisualTreeHelper.GetParent(visualHit);
					}
					if (designItem != container)
						resultItems.Add(designItem);
				}
				return HitTestResultBehavior.Continue;
			};
			// Runs synchronously, and both callbacks fill resultItems before it returns.
			VisualTreeHelper.HitTest(container.View, filterPointCallback, resultCallback, new GeometryHitTestParameters((Geometry)geometry));
			return resultItems;
		}

		void SetPlacement(System.Windows.Point endPoint) {
			// Update size:
			RelativePlacement placement = new RelativePlacement();
			placement.XOffset = Math.Min(startPoint.X, endPoint.X);
			placement.YOffset = Math.Min(startPoint.Y, endPoint.Y);
			// With start (50,40) and end (10,100), the offsets are X 10, Y 40, width 40 and height
			// 60.
			placement.WidthOffset = (Math.Max(startPoint.X, endPoint.X) - placement.XOffset);
			placement.HeightOffset = (Math.Max(startPoint.Y, endPoint.Y) - placement.YOffset);
			AdornerPanel.SetPlacement((UIElement)this.selectionFrame, placement);
		}
	}
}
