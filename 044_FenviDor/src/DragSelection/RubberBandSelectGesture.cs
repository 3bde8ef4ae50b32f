/*
 * Drags a rubber band across a design container and selects the design items lying fully inside
 * it. While the drag is in progress, mouse moves reposition an adorner to span the start point and
 * the pointer. On mouse up, the code hit-tests the container's visual tree against the band, drops
 * items that are not visible, hands the rest to the selection host, and sets them as the
 * selection. A group that lies wholly inside the band is taken as one item. A plain click, or a
 * drag that catches nothing, selects the container.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Collections.Generic;

using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Services;
using Rect = System.Windows.Rect;

using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace DragSelection
{
	internal sealed class RubberBandSelectGesture : ClickOrDragMouseGesture
	{
		readonly DesignItem container;
		object adornerPanel;
		object adornerCanvas;
		object movingAdorner;
		
		public RubberBandSelectGesture(DesignItem container)
		{
			if (container == null)
				throw new ArgumentNullException("container");
			
			this.container = container;
			// Measuring positions against the container's view puts the start point, the band and
			// the hit-test geometry in one coordinate space.
			this.positionRelativeTo = container.View;
		}
		
		protected override void OnMouseMove(object sender, MouseEventArgs e)
		{
			base.OnMouseMove(sender, e);
			if (hasDragStarted) {
				MoveAdorner(e.GetPosition(positionRelativeTo));
			}
		}
		
		protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
		{
			if(hasDragStarted) {
				Point currentPoint = e.GetPosition(positionRelativeTo);
				// The band is normalised for a drag in any direction: a start of (100,50) and an
				// end of (40,80) give x 40, y 50, width 60, height 30.
				Rect rubberBand = new Rect(
					Math.Min(startPoint.X, currentPoint.X),
					Math.Min(startPoint.Y, currentPoint.Y),
					Math.Abs(startPoint.X-currentPoint.X),
					Math.Abs(startPoint.Y-currentPoint.Y));
				
				var selectedItems = SelectItemsInRectangle(this.container,
				                                           new RectangleGeometry(rubberBand));
				// Hidden items are removed before PrepareSelection, so they are never passed to
				// the selection host.
				RemoveUnselectableItems(selectedItems);
				((SelectionHost)ServiceContainerExtension.GetSelectionHost(this.container.Context.Services)).PrepareSelection(selectedItems);

				// An empty result falls back to the container, so a drag never leaves the
				// selection empty.
				if (selectedItems.Count == 0)
					selectedItems.Add(this.container);
				services.Selection.SetSelectedComponents(selectedItems, SelectionTypes.Auto);
			} else {
				services.Selection.SetSelectedComponents(new DesignItem[] { this.container },
				                                         SelectionTypes.Auto);
			}
			Stop();
		}
		
		#region SelectHelper
		static void RemoveUnselectableItems(ICollection<DesignItem> list)
		{
			// ToList takes a snapshot, because removing items from the collection while
			// enumerating it directly would throw.
			foreach(var item in list.Where(t => t.View.Visibility != Visibility.Visible).ToList()) {
				list.Remove(item);
			}
		}
		
		static ICollection<DesignItem> SelectItemsInRectangle(object container, Geometry rectangle)
		{
			DesignItem _container = (DesignItem)container;
			// Use HitTest to find all items within the rectangle
			HashSet<DesignItem> resultItems = new HashSet<DesignItem>();
			ViewService viewService = _container.Services.View;
			VisualTreeHelper.HitTest(
				_container.View,
				// Filter hit test candidates:
				potentialHitTestTarget => {
					FrameworkElement visual = potentialHitTestTarget as FrameworkElement;
					if (visual == null) {
						return HitTestFilterBehavior.Continue;
					}
					// A group lying fully inside the rectangle is taken as a whole, and the children
					// of a group are skipped, so members are never selected on their own.
					if (visual is GroupCanvas) {
						DesignItem groupItem = viewService.GetModel(visual);
						if (GroupHelper.IsGroup(groupItem)) {
							// The group's size is mapped into container coordinates. It is
							// compared only with the band's bounding box.
							Rect groupBounds = visual.TransformToAncestor((Visual)_container.View).TransformBounds(new Rect(0, 0, visual.ActualWidth, visual.ActualHeight));
							if (rectangle.Bounds.Contains(groupBounds))
								resultItems.Add(groupItem);
							return HitTestFilterBehavior.ContinueSkipChildren;
						}
					}
					// Elements with area are left to the geometric test below. Zero-size elements
					// can never be reported as fully inside, so they are added here without any
					// containment check.
					if (visual.ActualWidth != 0 && visual.ActualHeight != 0) {
						return HitTestFilterBehavior.Continue;
					}
					DependencyObject d = visual;
					DesignItem designItem = null;
					while (d != null) {
						designItem = viewService.GetModel(d);
						if (designItem != null)
							break;
						d = VisualTreeHelper.GetParent(d);
					}
					// A zero-size visual that belongs to the container itself is not an item, so
					// the search goes on into its children.
					if (designItem == _container) {
						return HitTestFilterBehavior.Continue;
					}
					resultItems.Add(designItem);
					return HitTestFilterBehavior.ContinueSkipChildren;
				},
				// Add fully contained results to selection:
				result => {
					// Partly covered visuals are ignored, because only full containment selects.
					if (((GeometryHitTestResult)result).IntersectionDetail != IntersectionDetail.FullyInside)
						return HitTestResultBehavior.Continue;
					DependencyObject visualHit = result.VisualHit;
					DesignItem item = null;
					// Walks up from the hit visual to the nearest ancestor that has a design item.
					while(visualHit != null) {
						item = viewService.GetModel(visualHit);
						if (item != null)
							break;
						visualHit = VisualTreeHelper.GetParent(visualHit);
					}
					if (item != _container)
					  resultItems.Add(item);
					return HitTestResultBehavior.Continue;
				},
				new GeometryHitTestParameters(rectangle)
			);
			return resultItems;
		}
		#endregion SelectHelper
		
		void MoveAdorner(Point currentPosition)
		{
			RelativePlacement p = new RelativePlacement();
			p.XOffset = Math.Min(startPoint.X, currentPosition.X);
			p.YOffset = Math.Min(startPoint.Y, currentPosition.Y);
			// The offsets mirror the mouse-up rectangle, so the adorner shows exactly the area
			// that will be hit-tested.
			p.WidthOffset = Math.Max(startPoint.X, currentPosition.X)-p.XOffset;
			p.HeightOffset = Math.Max(startPoint.Y, currentPosition.Y)-p.YOffset;

			AdornerPanel.SetPlacement((UIElement)movingAdorner, p);
		}
	}
}
