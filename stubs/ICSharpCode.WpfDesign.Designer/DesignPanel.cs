// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer): the panel that holds the designed
// root element, lays the adorner panels of its context over it, and finds the design item under the mouse.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.WpfDesign.Adorners;

namespace ICSharpCode.WpfDesign.Designer
{
    /// <summary>Holds the root view of a design context, with its adorner layer over it; registered as its design panel.
    /// It takes the keyboard focus (a mouse-down on it gives it the focus), so the edit commands and keys bound on it
    /// route from it.</summary>
    public class DesignPanel : Decorator, ObraFenPanel
    {
        readonly AdornerLayer adornerLayer;

        public DesignPanel(DesignContext context)
        {
            Context = context;
            AllowDrop = true;
            Focusable = true;
            FocusVisualStyle = null;
            adornerLayer = new AdornerLayer(this);
            AddVisualChild(adornerLayer);
            foreach (var p in context.AdornerPanels) adornerLayer.Children.Add(p);
            context.AdornerPanels.CollectionChanged += OnAdornerPanelsChanged;
        }

        public DesignContext Context { get; private set; }

        /// <summary>The adorner panels of the context, shown over the designed elements.</summary>
        public ICollection<AdornerPanel> Adorners { get { return Context.AdornerPanels; } }

        /// <summary>Whether the adorners take the mouse (off while an item is dragged over the surface).</summary>
        public bool IsAdornerLayerHitTestVisible
        {
            get { return adornerLayer.IsHitTestVisible; }
            set { adornerLayer.IsHitTestVisible = value; }
        }

        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            if (!IsKeyboardFocusWithin)
                Focus();
        }

        void OnAdornerPanelsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset) adornerLayer.Children.Clear();
            if (e.OldItems != null) foreach (AdornerPanel p in e.OldItems) adornerLayer.Children.Remove(p);
            if (e.NewItems != null) foreach (AdornerPanel p in e.NewItems) adornerLayer.Children.Add(p);
        }

        protected override int VisualChildrenCount { get { return base.VisualChildrenCount + 1; } }

        protected override Visual GetVisualChild(int index)
        {
            return index < base.VisualChildrenCount ? base.GetVisualChild(index) : adornerLayer;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            var size = base.MeasureOverride(constraint);
            adornerLayer.Measure(constraint);
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var size = base.ArrangeOverride(arrangeSize);
            adornerLayer.Arrange(new Rect(size));
            return size;
        }

        /// <summary>
        /// The design item of the topmost element at the position (of an adorner's item where adorners count); the
        /// root item where none is hit and the surface counts.
        /// </summary>
        public DesignPanelHitTestResult HitTest(Point mousePosition, bool testAdorners, bool testDesignSurface)
        {
            var result = DesignPanelHitTestResult.NoHit;
            var view = Context.Services.View;
            VisualTreeHelper.HitTest(this,
                d => d == adornerLayer && !testAdorners ? HitTestFilterBehavior.ContinueSkipSelfAndChildren : HitTestFilterBehavior.Continue,
                r =>
                {
                    DesignItem model = null;
                    for (var d = r.VisualHit; d != null && model == null && d != this; d = VisualTreeHelper.GetParent(d))
                    {
                        var panel = d as AdornerPanel;
                        if (panel != null) model = panel.AdornedDesignItem;
                    }
                    if (model == null && view != null) model = view.GetModel(r.VisualHit);
                    if (model == null) return HitTestResultBehavior.Continue;
                    result = new DesignPanelHitTestResult(r.VisualHit as Visual) { ModelHit = model };
                    return HitTestResultBehavior.Stop;
                }, new PointHitTestParameters(mousePosition));
            if (result.ModelHit == null && testDesignSurface && Context.RootItem != null)
                result = new DesignPanelHitTestResult(this) { ModelHit = Context.RootItem };
            return result;
        }

        /// <summary>
        /// Lays each adorner panel on its adorned element (same size, same transform to the design panel), ordered
        /// by the panel's Order; a panel whose element is not on the surface is hidden. Follows the elements as they move.
        /// </summary>
        sealed class AdornerLayer : Panel
        {
            readonly DesignPanel owner;
            readonly Dictionary<AdornerPanel, KeyValuePair<Matrix, Size>> placed = new Dictionary<AdornerPanel, KeyValuePair<Matrix, Size>>();

            public AdornerLayer(DesignPanel owner)
            {
                this.owner = owner;
                LayoutUpdated += (s, e) =>
                {
                    foreach (AdornerPanel p in Children)
                    {
                        KeyValuePair<Matrix, Size> was;
                        if (!placed.TryGetValue(p, out was) || !was.Equals(Place(p))) { InvalidateArrange(); return; }
                    }
                };
            }

            /// <summary>Where the panel goes now: its element's transform to this layer and its size.</summary>
            KeyValuePair<Matrix, Size> Place(AdornerPanel panel)
            {
                var e = panel.AdornedElement;
                if (e == null || owner.Child == null || (e != owner.Child && !e.IsDescendantOf(owner.Child)))
                    return new KeyValuePair<Matrix, Size>(Matrix.Identity, Size.Empty);
                var t = e.TransformToVisual(this) as Transform;
                return new KeyValuePair<Matrix, Size>(t != null ? t.Value : Matrix.Identity, e.RenderSize);
            }

            protected override Size MeasureOverride(Size availableSize)
            {
                foreach (AdornerPanel p in Children)
                {
                    var e = p.AdornedElement;
                    p.Measure(e != null ? e.RenderSize : new Size());
                }
                return new Size();
            }

            protected override Size ArrangeOverride(Size finalSize)
            {
                placed.Clear();
                foreach (AdornerPanel p in Children)
                {
                    var place = Place(p);
                    placed[p] = place;
                    SetZIndex(p, (int)p.Order);
                    var shown = !place.Value.IsEmpty;
                    if (p.Visibility != (shown ? Visibility.Visible : Visibility.Hidden))
                        p.Visibility = shown ? Visibility.Visible : Visibility.Hidden;
                    p.RenderTransform = new MatrixTransform(place.Key);
                    p.Arrange(new Rect(shown ? place.Value : new Size()));
                }
                return finalSize;
            }
        }
    }
}
