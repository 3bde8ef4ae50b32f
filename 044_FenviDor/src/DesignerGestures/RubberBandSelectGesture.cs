/*
 * Lets the user drag a translucent rectangle over a designer container to select the design items
 * it encloses, or selects the container itself on a plain click. When a drag starts, a rectangle
 * shape is put into a foreground adorner panel on the design panel, and each mouse move resizes it
 * from the start point. On mouse up, the same rectangle is hit-tested against the container's
 * visual tree, and hidden items are dropped. The document service is then given the result, and
 * the selection is set from it. OnStopped removes the adorner panel through the collection saved
 * in OnDragStarted, so that cleanup only happens after a drag has begun.
 */
#region Using Directives

using FenviDor.GraphicsDesigner;
using GroupGraphicsCommands;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

#endregion Using Directives

namespace DesignerGestures
{
    internal sealed class RubberBandSelectGesture : ClickOrDragMouseGesture
    {
        private readonly DesignItem container;
        private AdornerPanel adornerPanel;
        private UIElement selectionShape;
        /// <summary>
        /// Holds the design panel's adorner collection as a plain object; OnStopped casts it back
        /// and does nothing if the cast fails.
        /// </summary>
        private object overlay;

        /// <summary>
        /// Initializes a new instance of the RubberBandSelectGesture class.
        /// </summary>
        public RubberBandSelectGesture(DesignItem container) : base()
        {
            this.container = container;
            // Every point is measured against the container's view, so the band's placement and
            // the hit-test rectangle share the same coordinates.
            this.positionRelativeTo = container.View;
        }

        #region Overrides of ClickOrDragMouseGesture

        /// <summary>
        /// Shows the band over the container on the design panel's adorners once the drag has started.
        /// </summary>
        protected override void OnDragStarted(MouseEventArgs e)
        {
            base.OnDragStarted(e);
            // A low alpha of 0x30 keeps the shapes underneath visible, and because the band is not
            // hit-test visible it does not catch the mouse itself.
            selectionShape = new System.Windows.Shapes.Rectangle
            {
                Stroke = SystemColors.HighlightBrush,
                StrokeThickness = 1,
                Fill = new SolidColorBrush(Color.FromArgb(0x30, 0x33, 0x99, 0xFF)),
                IsHitTestVisible = false
            };
            // Adorning the container means the RelativePlacement offsets set in ShowAdorners are
            // taken relative to the container.
            adornerPanel = new AdornerPanel { AdornedDesignItem = container, Order = AdornerOrder.Foreground };
            adornerPanel.Children.Add(selectionShape);
            overlay = designPanel.Adorners;
            designPanel.Adorners.Add(adornerPanel);
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            base.OnMouseMove(sender, e);
            if (hasDragStarted)
            {
                ShowAdorners(e.GetPosition(positionRelativeTo));
            }
        }

        protected override void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!hasDragStarted)
            {
                //单击
                services.Selection.SetSelectedComponents(
                    new[] { container },
                    SelectionTypes.Auto);
            }
            else
            {
                //回收图形
                var p = e.GetPosition(positionRelativeTo);
                Rect r;
                // Normalises a drag in any direction; for example, start (50,40) and release
                // (10,70) give Rect(10,40,40,30).
                r = new Rect(Math.Min(startPoint.X, p.X),
                             Math.Min(startPoint.Y, p.Y),
                             Math.Abs(startPoint.X - p.X),
                             Math.Abs(startPoint.Y - p.Y));
                ICollection<DesignItem> resultItems = HitTestAllVisible(container, new RectangleGeometry(r));
                RemoveHiddenItems(resultItems);
                container.Context.Services.GetDocumentService().ApplyToItems(resultItems);
                // An empty result falls back to selecting the container, as a click does;
                // ApplyToItems has already been given the list without it.
                if (resultItems.Count <= 0) resultItems.Add(container);
                services.Selection.SetSelectedComponents(resultItems, SelectionTypes.Auto);
            }
            Stop();
        }

        private void RemoveHiddenItems(ICollection<DesignItem> resultItems)
        {
            // ToList copies the hidden items first, so the set is not changed while it is being
            // enumerated.
            foreach (var item in resultItems.Where(t => t.View.Visibility != System.Windows.Visibility.Visible).ToList())
            {
                resultItems.Remove(item);
            }
        }

        /// <summary>
        /// The container must be a DesignItem and the geometry a Geometry, or the casts throw; a
        /// HashSet ensures an item reached through several visuals is listed once.
        /// </summary>
        private static ICollection<DesignItem> HitTestAllVisible(object container, object geometry)
        {
            DesignItem containerItem = (DesignItem)container;

            var resultItems = new HashSet<DesignItem>();
            var viewService = containerItem.Services.View;

            HitTestFilterCallback filterCallback = delegate (DependencyObject potentialHitTestTarget)
            {
                FrameworkElement fe = potentialHitTestTarget as FrameworkElement;
                if (fe == null)
                {
                    return HitTestFilterBehavior.Continue;
                }
                // A groupable group lying fully inside the rectangle is taken as a whole, and the
                // children of a groupable group are skipped, so the group is selected rather than
                // its members.
                if (fe is FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas)
                {
                    DesignItem model = viewService.GetModel(fe);
                    if (GroupElementsCommand.IsGroupRootChild(model))
                    {
                        // The group's size is mapped into container coordinates, so it can be
                        // compared with the rectangle's bounds; a partly covered group is not
                        // added, and its members are skipped too.
                        Rect groupBounds = fe.TransformToAncestor(containerItem.View).TransformBounds(new Rect(0, 0, fe.ActualWidth, fe.ActualHeight));
                        if (((Geometry)geometry).Bounds.Contains(groupBounds))
                            resultItems.Add(model);
                        return HitTestFilterBehavior.ContinueSkipChildren;
                    }
                }
                // Elements with a nonzero size are left to the geometry test in the result
                // callback.
                if (fe.ActualWidth != 0 && fe.ActualHeight != 0)
                {
                    return HitTestFilterBehavior.Continue;
                }
                // A zero-width or zero-height element is instead mapped to its nearest modelled
                // visual ancestor and added with no FullyInside check.
                DependencyObject p = fe;
                DesignItem currentModel = null;
                // search for first visual node in Model.Parent chain
                while (p != null)
                {
                    currentModel = viewService.GetModel(p);
                    if (currentModel != null)
                        break;
                    p = VisualTreeHelper.GetParent(p);
                }
                // Reaching the container itself means the element belongs to no child item, so the
                // walk goes on into its children.
                if (currentModel == containerItem)
                {
                    return HitTestFilterBehavior.Continue;
                }
                // add the parent node of the visual
                resultItems.Add(currentModel);
                return HitTestFilterBehavior.ContinueSkipChildren;
            };

            HitTestResultCallback resultCallback = delegate (HitTestResult result)
            {
                // Only visuals the rectangle fully encloses count; ones it merely touches are
                // ignored.
                if (((GeometryHitTestResult)result).IntersectionDetail == IntersectionDetail.FullyInside)
                {
                    DependencyObject p = result.VisualHit;
                    DesignItem currentModel = null;
                    // Climbs visual parents until one has a design model, so a hit on an inner
                    // part selects the item that owns it.
                    while (p != null)
                    {
                        currentModel = viewService.GetModel(p);
                        if (currentModel != null) break;
                        p = VisualTreeHelper.GetParent(p);
                    }
                    // add the parent node of the visual
                    if (currentModel != containerItem)
                    {
                        resultItems.Add(currentModel);
                    }
                }
                return HitTestResultBehavior.Continue;
            };

            VisualTreeHelper.HitTest(containerItem.View,
                filterCallback, resultCallback,
                new GeometryHitTestParameters((System.Windows.Media.Geometry)geometry));
            return resultItems;
        }

        protected override void OnStopped()
        {
            // The design panel is already let go here, so the band is removed from the adorners kept at the start.
            var adorners = overlay as ICollection<AdornerPanel>;
            // Without a drag, adornerPanel is still null and nothing is removed.
            if (adorners != null && adornerPanel != null) adorners.Remove(adornerPanel);
            base.OnStopped();
        }

        #endregion Overrides of ClickOrDragMouseGesture

        /// <summary>
        /// 显示AdornerPlacement
        /// </summary>
        private void ShowAdorners(Point pos)
        {
            // Uses the same normalisation as mouse up; for example, start (50,40) and pos (10,70)
            // give offsets 10 and 40, width 40 and height 30.
            var r = new RelativePlacement();
            r.XOffset = Math.Min(startPoint.X, pos.X);
            r.YOffset = (Math.Min(startPoint.Y, pos.Y));
            r.WidthOffset = Math.Max(startPoint.X, pos.X) - r.XOffset;
            r.HeightOffset =  (Math.Max(startPoint.Y, pos.Y) - r.YOffset);
            AdornerPanel.SetPlacement(selectionShape, r);
        }
    }
}
