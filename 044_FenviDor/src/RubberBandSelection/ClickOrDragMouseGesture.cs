/*
 * Turns a click or drag on a design container into a selection. A plain click selects the
 * container itself. A drag resizes a rectangle adorner as the mouse moves. On release, the
 * container's visual tree is hit-tested with that rectangle, items whose view is not visible are
 * dropped, and the result goes to the document service before it becomes the selection. Grouped
 * shapes count as one unit, and zero-size elements are collected by the hit-test filter instead of
 * the result callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using System.Windows.Media;
using System.Windows.Input;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using ICSharpCode.WpfDesign.Adorners;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Designer.Services;
using GroupGraphicsCommands;

namespace RubberBandSelection
{
    sealed internal class ClickOrDragMouseGesture : ICSharpCode.WpfDesign.Designer.Services.ClickOrDragMouseGesture
    {
        private readonly DesignItem container;
        private AdornerPanel adornerPanel;
        private UIElement dragAdorner;
        private object overlay;

        /// <summary>
        /// Mouse positions are taken relative to the container's view, so the drag rectangle is in
        /// the same coordinates as the hit-test root.
        /// </summary>
        public ClickOrDragMouseGesture(DesignItem a)
        {
            container = a;
            positionRelativeTo = this.container.View;
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (this.hasDragStarted)
            {
                // Only runs once the base gesture has decided the movement is a drag rather than a
                // click.
                this.OnDragging(e.GetPosition(this.positionRelativeTo));
            }
        }

        private void OnDragging(Point p)
        {
            RelativePlacement adornerPosition = new RelativePlacement();
            // Min/Max normalise the rectangle for any drag direction: start (10,40) and current
            // (4,50) give XOffset 4, WidthOffset 6, YOffset 40, HeightOffset 10.
            adornerPosition.XOffset = Math.Min(this.startPoint.X, p.X);
            adornerPosition.WidthOffset = Math.Max(this.startPoint.X, p.X) - adornerPosition.XOffset;
            adornerPosition.YOffset = Math.Min(this.startPoint.Y, p.Y);
            adornerPosition.HeightOffset = Math.Max(this.startPoint.Y, p.Y) - adornerPosition.YOffset;
            AdornerPanel.SetPlacement(this.dragAdorner, adornerPosition);
        }

        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (hasDragStarted)
            {
                Point p = e.GetPosition(this.positionRelativeTo);
                // Builds the same normalised rectangle as OnDragging, using Abs for the size.
                Rect dragRect = new Rect(
                    Math.Min(this.startPoint.X, p.X),
                    Math.Min(this.startPoint.Y, p.Y),
                    Math.Abs(this.startPoint.X - p.X),
                    Math.Abs(this.startPoint.Y - p.Y));

                ICollection<DesignItem> s = HitTestSelectedObjects(container, new RectangleGeometry(dragRect));
                ProcessExecutingElement(s);

                // The document service gets the items before the container fallback below, so an
                // empty drag never passes it the container.
                ServiceContainerExtension.GetDocumentService(container.Context.Services).ApplyToItems(s);

                // A drag that encloses nothing ends like a click, selecting the container.
                if (s.Count == 0)
                {
                    s.Add(container);
                }

                base.services.Selection.SetSelectedComponents(s, SelectionTypes.Auto);
            }
            else
            {
                base.services.Selection.SetSelectedComponents(new DesignItem[] { container }, SelectionTypes.Auto);
            }

            // Stop runs after both branches, so every mouse-up ends the gesture.
            base.Stop();
        }

        private void ProcessExecutingElement(ICollection<DesignItem> s)
        {
            // ToList takes a snapshot first, because removing from the collection while
            // enumerating it directly would throw.
            foreach (var item in s.Where(q => q.View.Visibility != Visibility.Visible).ToList())
            {
                s.Remove(item);
            }
        }

        private static ICollection<DesignItem> HitTestSelectedObjects(DesignItem container, Geometry geo)
        {
            DesignItem containerItem = container;
            // A HashSet keeps an item reached by both the filter and the result callback, or
            // through several visuals, from being added twice.
            HashSet<DesignItem> resultItems = new HashSet<DesignItem>();
            ViewService viewService = containerItem.Services.View;
            VisualTreeHelper.HitTest(
                containerItem.View,
                delegate(DependencyObject potentialHitTestTarget)
                {
                    FrameworkElement el = potentialHitTestTarget as FrameworkElement;
                    if (el == null)
                        return HitTestFilterBehavior.Continue;

                    // A group root child lying fully inside the rectangle is added once as a whole,
                    // and the children of a group root child are skipped, so a group counts as one
                    // unit.
                    if (el is GroupCanvas)
                    {
                        DesignItem groupItem = viewService.GetModel(el);
                        if (GroupElementsCommand.IsGroupRootChild(groupItem))
                        {
                            // Converts the group's own bounds into container coordinates so they
                            // can be compared with the drag rectangle's bounds.
                            Rect groupBounds = el.TransformToAncestor(containerItem.View).TransformBounds(new Rect(0, 0, el.ActualWidth, el.ActualHeight));
                            if (geo.Bounds.Contains(groupBounds))
                                resultItems.Add(groupItem);
                            return HitTestFilterBehavior.ContinueSkipChildren;
                        }
                    }

                    // A zero-size element is added as its nearest modelled ancestor without
                    // testing it against the rectangle, and its children are skipped.
                    if (el.ActualWidth == 0 || el.ActualHeight == 0)
                    {
                        DesignItem d = null;
                        DependencyObject v = el;
                        while (v != null)
                        {
                            d = viewService.GetModel(v);
                            if (d != null)
                                break;

                            v = VisualTreeHelper.GetParent(v);
                        }

                        if (d == containerItem)
                            return HitTestFilterBehavior.Continue;

                        resultItems.Add(d);
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }

                    return HitTestFilterBehavior.Continue;
                },
                delegate(HitTestResult result)
                {
                    // Only visuals lying fully inside the rectangle count, so a partly covered
                    // shape is not selected.
                    if (((GeometryHitTestResult)result).IntersectionDetail == IntersectionDetail.FullyInside)
                    {
                        DependencyObject el = result.VisualHit;
                        DesignItem model = null;
                        // Walks up the visual parents to the nearest element with a model, so
                        // hitting an inner visual selects the design item that owns it.
                        while (el != null)
                        {
                            model = viewService.GetModel(el);
                            if (model != null)
                                break;

                            el = VisualTreeHelper.GetParent(el);
                        }

                        // The container is never put into its own selection result.
                        if (model != containerItem)
                            resultItems.Add(model);
                    }
                    // Continue keeps the hit test going so that every enclosed visual is
                    // collected.
                    return HitTestResultBehavior.Continue;
                },
                new GeometryHitTestParameters(geo));
            return resultItems;
        }
    }
}
