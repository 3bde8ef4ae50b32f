// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer.Extensions): the placement behaviors
// of containers and the default extensions that the add-in's own ones override.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Extensions;

namespace ICSharpCode.WpfDesign.Designer.Extensions
{
    /// <summary>
    /// Places the children of a container: their bounds are the design item properties Left, Top, Width and Height
    /// (the component's own properties where it has them, else kept on the design item).
    /// </summary>
    [ExtensionFor(typeof(Panel))]
    public class DefaultPlacementBehavior : BehaviorExtension, IPlacementBehavior
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            ExtendedItem.AddBehavior(typeof(IPlacementBehavior), this);
        }

        public virtual bool CanPlace(ICollection<DesignItem> childItems, PlacementType type, PlacementAlignment position)
        {
            return true;
        }

        public virtual void BeginPlacement(PlacementOperation operation) { }

        public virtual void EndPlacement(PlacementOperation operation) { }

        static double Read(DesignItem item, string name)
        {
            var v = item.Properties[name].ValueOnInstance;
            return v is double && !double.IsNaN((double)v) ? (double)v : 0;
        }

        public virtual Rect GetPosition(PlacementOperation operation, DesignItem item)
        {
            return new Rect(Read(item, "Left"), Read(item, "Top"), Read(item, "Width"), Read(item, "Height"));
        }

        public virtual void BeforeSetPosition(PlacementOperation operation) { }

        public virtual void SetPosition(PlacementInformation info)
        {
            var b = info.Bounds;
            var p = info.Item.Properties;
            if (Read(info.Item, "Left") != b.Left) p["Left"].SetValue(b.Left);
            if (Read(info.Item, "Top") != b.Top) p["Top"].SetValue(b.Top);
            if (Read(info.Item, "Width") != b.Width) p["Width"].SetValue(b.Width);
            if (Read(info.Item, "Height") != b.Height) p["Height"].SetValue(b.Height);
        }

        public virtual void LeaveContainer(PlacementOperation operation) { }

        public virtual void EnterContainer(PlacementOperation operation) { }
    }

    /// <summary>
    /// Reads the bounds of a canvas child from Canvas.Left, Canvas.Top and its size, and sets its size; the add-in's
    /// own canvas placement, which overrides this one, writes Canvas.Left and Canvas.Top.
    /// </summary>
    [ExtensionFor(typeof(Canvas), OverrideExtension = typeof(DefaultPlacementBehavior))]
    public class CanvasPlacementSupport : DefaultPlacementBehavior
    {
        public override Rect GetPosition(PlacementOperation operation, DesignItem item)
        {
            var e = item.View as FrameworkElement;
            if (e == null) return base.GetPosition(operation, item);
            double left = Canvas.GetLeft(e), top = Canvas.GetTop(e);
            return new Rect(double.IsNaN(left) ? 0 : left, double.IsNaN(top) ? 0 : top, e.ActualWidth, e.ActualHeight);
        }

        public override void SetPosition(PlacementInformation info)
        {
            var e = info.Item.View as FrameworkElement;
            if (e == null) { base.SetPosition(info); return; }
            var b = info.Bounds;
            if (info.Operation.Type == PlacementType.Resize || info.Operation.Type == PlacementType.AddItem)
            {
                info.Item.Properties[FrameworkElement.WidthProperty].SetValue(b.Width);
                info.Item.Properties[FrameworkElement.HeightProperty].SetValue(b.Height);
            }
        }
    }

    /// <summary>
    /// Canvas placement with snap lines: before a move, resize or insert is set, the placed items' edges and centres
    /// that come within a few pixels of another child's (or the container's) snap onto them. Snapping follows the
    /// designer setting "Designer.SnapToSnapline" of the host's properties (on unless set off).
    /// </summary>
    public class SnaplinePlacementBehavior : CanvasPlacementSupport
    {
        const double Accuracy = 5;

        public override void BeforeSetPosition(PlacementOperation operation)
        {
            base.BeforeSetPosition(operation);
            if (!ICSharpCode.Core.PropertyService.Get("Designer.SnapToSnapline", true) || operation.PlacedItems.Count == 0) return;
            var placed = operation.PlacedItems.Select(i => i.Item).ToList();
            var container = ExtendedItem;
            var others = container.ContentProperty.CollectionElements.Where(c => !placed.Contains(c))
                .Select(c => GetPosition(operation, c)).ToList();
            var size = container.View as FrameworkElement;
            if (size != null) others.Add(new Rect(0, 0, size.ActualWidth, size.ActualHeight));
            var xs = others.SelectMany(r => new[] { r.Left, r.Left + r.Width / 2, r.Right }).ToList();
            var ys = others.SelectMany(r => new[] { r.Top, r.Top + r.Height / 2, r.Bottom }).ToList();
            var bounds = operation.PlacedItems.Select(i => i.Bounds).Aggregate(Rect.Union);
            if (operation.Type == PlacementType.Resize)
            {
                foreach (var info in operation.PlacedItems)
                {
                    var b = info.Bounds;
                    var a = info.ResizeThumbAlignment;
                    double d;
                    if (a.Horizontal == HorizontalAlignment.Left && Snap(new[] { b.Left }, xs, out d) && b.Width - d > 0) { b.X += d; b.Width -= d; }
                    if (a.Horizontal == HorizontalAlignment.Right && Snap(new[] { b.Right }, xs, out d) && b.Width + d > 0) b.Width += d;
                    if (a.Vertical == VerticalAlignment.Top && Snap(new[] { b.Top }, ys, out d) && b.Height - d > 0) { b.Y += d; b.Height -= d; }
                    if (a.Vertical == VerticalAlignment.Bottom && Snap(new[] { b.Bottom }, ys, out d) && b.Height + d > 0) b.Height += d;
                    info.Bounds = b;
                }
                return;
            }
            double dx, dy;
            Snap(new[] { bounds.Left, bounds.Left + bounds.Width / 2, bounds.Right }, xs, out dx);
            Snap(new[] { bounds.Top, bounds.Top + bounds.Height / 2, bounds.Bottom }, ys, out dy);
            foreach (var info in operation.PlacedItems)
            {
                var b = info.Bounds;
                b.Offset(dx, dy);
                info.Bounds = b;
            }
        }

        /// <summary>The smallest shift, within the accuracy, that puts one of the edges on one of the lines.</summary>
        static bool Snap(IEnumerable<double> edges, List<double> lines, out double delta)
        {
            delta = 0;
            double best = Accuracy + 1;
            foreach (var e in edges)
                foreach (var l in lines)
                    if (Math.Abs(l - e) < Math.Abs(best)) best = l - e;
            if (Math.Abs(best) > Accuracy) return false;
            delta = best;
            return true;
        }
    }

    /// <summary>The default resize thumbs of a selected element.</summary>
    [ExtensionFor(typeof(FrameworkElement))]
    public class ResizeThumbExtension : SelectionAdornerProvider { }

    /// <summary>The default size display of the primary selection.</summary>
    [ExtensionFor(typeof(FrameworkElement))]
    public class SizeDisplayExtension : PrimarySelectionAdornerProvider { }

    /// <summary>The default handles from the primary selection to the sides of its container.</summary>
    [ExtensionFor(typeof(FrameworkElement))]
    public class CanvasPositionExtension : PrimarySelectionAdornerProvider { }

    /// <summary>Edits a text in place on the design surface; the stand-in starts no edit, so there is none to abort.</summary>
    [ExtensionFor(typeof(TextBlock))]
    public class InPlaceEditorExtension : PrimarySelectionAdornerProvider
    {
        public void AbortEdit() { }
    }

    /// <summary>Creates the panels the designer adds.</summary>
    [ExtensionFor(typeof(Panel))]
    public class PanelInstanceFactory : CustomInstanceFactory { }

    /// <summary>The default selection of a panel's children by the pointer tool.</summary>
    [ExtensionFor(typeof(Panel))]
    public class PanelSelectionHandler : BehaviorExtension { }

    /// <summary>Moves a panel by dragging its frame; the stand-in adds no adorner.</summary>
    [ExtensionFor(typeof(Panel))]
    public class PanelMove : PermanentAdornerProvider { }
}
