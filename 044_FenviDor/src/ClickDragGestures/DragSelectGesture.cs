/*
 * Rubber-band selection on a design canvas. A click without a drag selects the canvas item itself.
 * A drag resizes an adorner rectangle as the mouse moves, and on release selects the items that
 * the rectangle fully encloses. On mouse-up the rectangle is hit-tested as a geometry against the
 * canvas view, and hidden items are removed. The remaining set goes to the context's collection
 * handler and then to the selection service, with the canvas selected instead when nothing is
 * enclosed.
 */
namespace ClickDragGestures
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using ICSharpCode.WpfDesign;
    using ICSharpCode.WpfDesign.Designer.Services;
    using ICSharpCode.WpfDesign.Adorners;
    using System.Windows.Controls;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using System.Windows.Input;
    using App.Grouping;
    using DesignItemCollectionHandlers;

    sealed class DragSelectGesture : ClickOrDragMouseGesture
    {
        readonly DesignItem canvasItem;
        /// <summary>
        /// Panel whose placement is rewritten on each mouse move to draw the drag rectangle.
        /// </summary>
        AdornerPanel adornerPanel;

        public DragSelectGesture(DesignItem item)
        {
            this.canvasItem = item;
            // Positions are measured relative to the canvas view, so the drawn rectangle and the
            // hit-test geometry share the canvas's coordinate space.
            this.positionRelativeTo = (IInputElement)item.View;
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (hasDragStarted) {
                Point currentPoint = e.GetPosition(positionRelativeTo);
                // Min and Max normalize the corners so dragging up or left still gives a positive
                // size. For example, start (50,40) and current (10,70) give offset (10,40), width
                // 40 and height 30.
                double pointX = Math.Max(this.startPoint.X, currentPoint.X);
                double pointY = Math.Max(this.startPoint.Y, currentPoint.Y);
                var placement = new RelativePlacement();
                placement.XOffset = Math.Min(this.startPoint.X, currentPoint.X);
                placement.YOffset = Math.Min(this.startPoint.Y, currentPoint.Y);
                placement.WidthOffset = pointX - (placement.XOffset + 0f);
                placement.HeightOffset = pointY - (placement.YOffset + 0f);
                AdornerPanel.SetPlacement(this.adornerPanel, placement);
            } else {
                return;
            }
        }

        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Point endPoint = e.GetPosition(positionRelativeTo);
            Rect rect = new Rect(Math.Min(this.startPoint.X, endPoint.X),
                                Math.Min(this.startPoint.Y, endPoint.Y),
                                Math.Abs(this.startPoint.X - endPoint.X),
                                Math.Abs(this.startPoint.Y - endPoint.Y));
            // With no drag the gesture counts as a click: the canvas becomes the primary selection
            // and the gesture stops.
            if (hasDragStarted == false) {
                services.Selection.SetSelectedComponents(new DesignItem[] { this.canvasItem }, SelectionTypes.PrimarySelection);
                this.Stop();
                return;
            }
            ICollection<DesignItem> items = HitTestHelper(canvasItem, new RectangleGeometry(rect));
            removeHiddenItems(items);
            ((ObraFenItemCollectionHandler)canvasItem.Context.Services.GetDesignItemCollectionHandler()).ApplyToItems(items);
            // An empty result falls back to selecting the canvas, the same as a plain click.
            if (items.Count == 0) {
                items.Add(this.canvasItem);
            }
            services.Selection.SetSelectedComponents(items, SelectionTypes.PrimarySelection);
            Stop();
            return;
        }

        void removeHiddenItems(ICollection<DesignItem> ZoneItem)
        {
            // ToList takes a snapshot, because removing items while enumerating the live Where
            // query would invalidate the enumerator.
            foreach (DesignItem item in ZoneItem.Where(t => t.View.Visibility != Visibility.Visible).ToList()) {
                ZoneItem.Remove(item);
            }
        }

        private static ICollection<DesignItem> HitTestHelper(DesignItem container, Geometry drawingArea)
        {
            // A HashSet keeps each design item once, although several child visuals and both
            // callbacks can reach the same item.
            HashSet<DesignItem> resultItems = new HashSet<DesignItem>();
            var viewService = container.Services.View;
            HitTestFilterCallback filterCallback = new HitTestFilterCallback(potentialHitTestTarget => {
                FrameworkElement element = potentialHitTestTarget as FrameworkElement;
                if (element == null) {
                    return HitTestFilterBehavior.Continue;
                }
                //顶层组合画布整体选中
                if (element is GroupCanvas) {
                    DesignItem groupItem = (DesignItem)viewService.GetModel(element);
                    // A top-level group lying fully inside the rectangle is taken whole, and the
                    // children of a top-level group are skipped so members are not selected
                    // individually.
                    if (GroupElementsCommand.IsTopLevelGroup(groupItem)) {
                        // The group's bounds are transformed into container coordinates and must
                        // lie wholly inside the rectangle. Its children are skipped either way, so
                        // a partly covered top-level group contributes nothing.
                        Rect groupBounds = element.TransformToAncestor((Visual)container.View).TransformBounds(new Rect(0, 0, element.ActualWidth, element.ActualHeight));
                        if (drawingArea.Bounds.Contains(groupBounds))
                            resultItems.Add(groupItem);
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }
                }
                //ActualWidth 或 ActualHeight 为0的控件取其所属的设计项
                if (element.ActualWidth == 0d || element.ActualHeight == 0d) {
                    DependencyObject parentObj = element;
                    DesignItem parentItem = null;
                    while (parentItem == null && parentObj != null) {
                        parentItem = (DesignItem)viewService.GetModel(parentObj);
                        if (parentItem == null) {
                            parentObj = VisualTreeHelper.GetParent(parentObj);
                        }
                    }
                    // When that item is the container itself, the code falls through to Continue
                    // so the element's children are still tested.
                    if (parentItem != container) {
                        resultItems.Add(parentItem);
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }
                }
                return HitTestFilterBehavior.Continue;
            });
            HitTestResultCallback resultCallback = delegate(HitTestResult result) {
                GeometryHitTestResult geometryResult = (GeometryHitTestResult)result;
                // Only visuals fully inside the geometry count; partial overlaps are ignored, so
                // the drag must enclose an item to select it.
                if (geometryResult.IntersectionDetail == IntersectionDetail.FullyInside) {
                    DependencyObject eleObj = result.VisualHit;
                    DesignItem item = null;
                    // The walk goes up from the hit visual to the nearest visual that has a design
                    // model, so a hit on an inner part of a control selects the control.
                    while (item == null && eleObj != null) {
                        item = (DesignItem)viewService.GetModel(eleObj);
                        if (item == null) {
                            eleObj = VisualTreeHelper.GetParent(eleObj);
                        }
                    }
                    // The container is excluded so the canvas never appears in its own drag
                    // selection.
                    if (item != container) {
                        resultItems.Add(item);
                    }
                }
                return HitTestResultBehavior.Continue;
            };
            // HitTest runs both callbacks while it executes, so resultItems is complete when it is
            // returned.
            VisualTreeHelper.HitTest(container.View, filterCallback, resultCallback, new GeometryHitTestParameters(drawingArea));
            return resultItems;
        }
    }
}
