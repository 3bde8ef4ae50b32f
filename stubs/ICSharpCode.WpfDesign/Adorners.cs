// Stand-in for the IDE host's WPF design surface (ICSharpCode.WpfDesign.Adorners): the panels that lay adorners
// over a design item, their placements, and the extensions that provide them.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.WpfDesign.Extensions;

namespace ICSharpCode.WpfDesign.Adorners
{
    /// <summary>Where an adorner panel lies among the layers of the design surface.</summary>
    public enum AdornerOrder
    {
        Background = 100,
        Content = 200,
        BehindForeground = 250,
        Foreground = 300
    }

    /// <summary>Lays out one adorner relative to the adorned element.</summary>
    public abstract class AdornerPlacement
    {
        /// <summary>The adorner takes the whole adorned element.</summary>
        public static readonly AdornerPlacement FillContent = new FillContentPlacement();

        public abstract void Arrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize);

        sealed class FillContentPlacement : AdornerPlacement
        {
            public override void Arrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize)
            {
                adorner.Arrange(new Rect(adornedElementSize));
            }
        }
    }

    /// <summary>Places an adorner by alignment to the adorned element, moved and grown by offsets.</summary>
    public class RelativePlacement : AdornerPlacement
    {
        public RelativePlacement() { }

        public RelativePlacement(HorizontalAlignment horizontal, VerticalAlignment vertical)
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public HorizontalAlignment Horizontal { get; set; }
        public VerticalAlignment Vertical { get; set; }
        public double XOffset { get; set; }
        public double YOffset { get; set; }
        public double WidthOffset { get; set; }
        public double HeightOffset { get; set; }

        public override void Arrange(AdornerPanel panel, UIElement adorner, Size adornedElementSize)
        {
            var desired = adorner.DesiredSize;
            double w = (Horizontal == HorizontalAlignment.Stretch ? adornedElementSize.Width : desired.Width) + WidthOffset;
            double h = (Vertical == VerticalAlignment.Stretch ? adornedElementSize.Height : desired.Height) + HeightOffset;
            double x = Horizontal == HorizontalAlignment.Center ? (adornedElementSize.Width - w) / 2
                : Horizontal == HorizontalAlignment.Right ? adornedElementSize.Width - w : 0;
            double y = Vertical == VerticalAlignment.Center ? (adornedElementSize.Height - h) / 2
                : Vertical == VerticalAlignment.Bottom ? adornedElementSize.Height - h : 0;
            adorner.Arrange(new Rect(x + XOffset, y + YOffset, Math.Max(0, w), Math.Max(0, h)));
        }
    }

    /// <summary>A panel over one design item whose children are laid out by their placements.</summary>
    public class AdornerPanel : Panel
    {
        public static readonly DependencyProperty PlacementProperty =
            DependencyProperty.RegisterAttached("Placement", typeof(AdornerPlacement), typeof(AdornerPanel),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsParentArrange));

        public static AdornerPlacement GetPlacement(UIElement adorner)
        {
            return (AdornerPlacement)adorner.GetValue(PlacementProperty);
        }

        public static void SetPlacement(UIElement adorner, AdornerPlacement placement)
        {
            adorner.SetValue(PlacementProperty, placement);
        }

        DesignItem adornedDesignItem;

        public DesignItem AdornedDesignItem
        {
            get { return adornedDesignItem; }
            set { adornedDesignItem = value; }
        }

        public UIElement AdornedElement { get { return adornedDesignItem == null ? null : adornedDesignItem.View; } }

        public AdornerOrder Order { get; set; }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in InternalChildren) child.Measure(availableSize);
            var e = AdornedElement;
            return e != null ? e.RenderSize : new Size(0, 0);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            foreach (UIElement child in InternalChildren)
                (GetPlacement(child) ?? AdornerPlacement.FillContent).Arrange(this, child, finalSize);
            return finalSize;
        }
    }

    /// <summary>An extension that shows adorner panels over its item, from the time the item is set until it is removed.</summary>
    public abstract class AdornerProvider : DefaultExtension
    {
        readonly List<AdornerPanel> adorners = new List<AdornerPanel>();
        bool attached;

        public ICollection<AdornerPanel> Adorners { get { return new AdornerCollection(this); } }

        protected void AddAdorner(AdornerPlacement placement, AdornerOrder order, UIElement adorner)
        {
            var p = new AdornerPanel { Order = order };
            AdornerPanel.SetPlacement(adorner, placement);
            p.Children.Add(adorner);
            Adorners.Add(p);
        }

        protected void AddAdorners(AdornerPlacement placement, params UIElement[] adornerVisuals)
        {
            var p = new AdornerPanel();
            foreach (var v in adornerVisuals)
            {
                AdornerPanel.SetPlacement(v, placement);
                p.Children.Add(v);
            }
            Adorners.Add(p);
        }

        /// <summary>Panels added before the item was set (in a constructor) are shown now.</summary>
        internal override void Attach()
        {
            attached = true;
            foreach (var p in adorners) Show(p);
        }

        internal override void Detach()
        {
            foreach (var p in adorners) Context.AdornerPanels.Remove(p);
            adorners.Clear();
            attached = false;
        }

        void Show(AdornerPanel panel)
        {
            panel.AdornedDesignItem = ExtendedItem;
            if (!Context.AdornerPanels.Contains(panel)) Context.AdornerPanels.Add(panel);
        }

        sealed class AdornerCollection : System.Collections.ObjectModel.Collection<AdornerPanel>
        {
            readonly AdornerProvider provider;
            public AdornerCollection(AdornerProvider provider) : base(provider.adorners) { this.provider = provider; }

            protected override void InsertItem(int index, AdornerPanel item)
            {
                base.InsertItem(index, item);
                if (provider.attached) provider.Show(item);
            }

            protected override void RemoveItem(int index)
            {
                var item = this[index];
                base.RemoveItem(index);
                if (provider.attached) provider.Context.AdornerPanels.Remove(item);
            }

            protected override void ClearItems()
            {
                if (provider.attached) foreach (var item in this) provider.Context.AdornerPanels.Remove(item);
                base.ClearItems();
            }
        }
    }

    /// <summary>Adorners of the selected items.</summary>
    [ExtensionServer(typeof(SelectedItemsExtensionServer))]
    public abstract class SelectionAdornerProvider : AdornerProvider { }

    /// <summary>Adorners of the primary selection.</summary>
    [ExtensionServer(typeof(PrimarySelectionExtensionServer))]
    public abstract class PrimarySelectionAdornerProvider : AdornerProvider { }

    /// <summary>Adorners shown whether selected or not.</summary>
    public abstract class PermanentAdornerProvider : AdornerProvider { }
}
