// Stand-in for the IDE host's WPF design surface (ICSharpCode.WpfDesign): placement operations that move, resize
// and insert design items through their container's placement behavior, in one change group.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ICSharpCode.WpfDesign
{
    public enum PlacementType { Resize, Move, AddItem }

    /// <summary>Where a resize thumb sits: a horizontal and a vertical alignment.</summary>
    public struct PlacementAlignment : IEquatable<PlacementAlignment>
    {
        public static readonly PlacementAlignment TopLeft = new PlacementAlignment(HorizontalAlignment.Left, VerticalAlignment.Top);
        public static readonly PlacementAlignment Top = new PlacementAlignment(HorizontalAlignment.Center, VerticalAlignment.Top);
        public static readonly PlacementAlignment TopRight = new PlacementAlignment(HorizontalAlignment.Right, VerticalAlignment.Top);
        public static readonly PlacementAlignment Left = new PlacementAlignment(HorizontalAlignment.Left, VerticalAlignment.Center);
        public static readonly PlacementAlignment Center = new PlacementAlignment(HorizontalAlignment.Center, VerticalAlignment.Center);
        public static readonly PlacementAlignment Right = new PlacementAlignment(HorizontalAlignment.Right, VerticalAlignment.Center);
        public static readonly PlacementAlignment BottomLeft = new PlacementAlignment(HorizontalAlignment.Left, VerticalAlignment.Bottom);
        public static readonly PlacementAlignment Bottom = new PlacementAlignment(HorizontalAlignment.Center, VerticalAlignment.Bottom);
        public static readonly PlacementAlignment BottomRight = new PlacementAlignment(HorizontalAlignment.Right, VerticalAlignment.Bottom);

        public PlacementAlignment(HorizontalAlignment horizontal, VerticalAlignment vertical) : this()
        {
            Horizontal = horizontal;
            Vertical = vertical;
        }

        public HorizontalAlignment Horizontal { get; private set; }
        public VerticalAlignment Vertical { get; private set; }

        public bool Equals(PlacementAlignment other) { return Horizontal == other.Horizontal && Vertical == other.Vertical; }
        public override bool Equals(object obj) { return obj is PlacementAlignment && Equals((PlacementAlignment)obj); }
        public override int GetHashCode() { return (int)Horizontal * 7 + (int)Vertical; }
        public static bool operator ==(PlacementAlignment a, PlacementAlignment b) { return a.Equals(b); }
        public static bool operator !=(PlacementAlignment a, PlacementAlignment b) { return !a.Equals(b); }
    }

    /// <summary>How a container places its children.</summary>
    public interface IPlacementBehavior
    {
        bool CanPlace(ICollection<DesignItem> childItems, PlacementType type, PlacementAlignment position);
        void BeginPlacement(PlacementOperation operation);
        void EndPlacement(PlacementOperation operation);
        Rect GetPosition(PlacementOperation operation, DesignItem childItem);
        void BeforeSetPosition(PlacementOperation operation);
        void SetPosition(PlacementInformation info);
    }

    /// <summary>One item of a placement operation, with its bounds before and now.</summary>
    public class PlacementInformation
    {
        internal PlacementInformation(DesignItem item, PlacementOperation operation)
        {
            Item = item;
            Operation = operation;
        }

        public DesignItem Item { get; private set; }
        public PlacementOperation Operation { get; private set; }
        public Rect OriginalBounds { get; set; }
        public Rect Bounds { get; set; }
        public PlacementAlignment ResizeThumbAlignment { get; set; }
    }

    /// <summary>Moves, resizes or inserts items: Start, change the bounds, SetPosition, then Commit or Abort.</summary>
    public class PlacementOperation
    {
        readonly ChangeGroup changeGroup;
        readonly List<PlacementInformation> placedItems = new List<PlacementInformation>();
        bool done;

        PlacementOperation(ICollection<DesignItem> placedItems, PlacementType type)
        {
            var items = placedItems.ToArray();
            Type = type;
            CurrentContainerBehavior = GetPlacementBehavior(items);
            foreach (var item in items) this.placedItems.Add(new PlacementInformation(item, this));
            if (items.Length > 0) changeGroup = items[0].Context.OpenGroup(type.ToString(), items);
            if (CurrentContainerBehavior != null)
            {
                CurrentContainerBehavior.BeginPlacement(this);
                foreach (var info in this.placedItems)
                    info.OriginalBounds = info.Bounds = CurrentContainerBehavior.GetPosition(this, info.Item);
            }
        }

        public PlacementType Type { get; private set; }
        public IPlacementBehavior CurrentContainerBehavior { get; private set; }
        public IList<PlacementInformation> PlacedItems { get { return placedItems.AsReadOnly(); } }

        public static PlacementOperation Start(ICollection<DesignItem> placedItems, PlacementType type)
        {
            if (placedItems == null) throw new ArgumentNullException("placedItems");
            var op = new PlacementOperation(placedItems, type);
            if (op.CurrentContainerBehavior == null)
            {
                op.Abort();
                throw new InvalidOperationException("The items' container has no placement behavior.");
            }
            return op;
        }

        /// <summary>The container's placement behavior, where all items share one parent; else null.</summary>
        public static IPlacementBehavior GetPlacementBehavior(ICollection<DesignItem> items)
        {
            if (items == null || items.Count == 0) return null;
            var parent = items.First().Parent;
            if (parent == null || items.Any(i => i.Parent != parent)) return null;
            return parent.GetBehavior<IPlacementBehavior>();
        }

        /// <summary>Adds the items to the container's content and places them at the given positions; null if it can't.</summary>
        public static PlacementOperation TryStartInsertNewComponents(DesignItem container, IList<DesignItem> placedItems, IList<Rect> positions, PlacementType type)
        {
            if (container == null) throw new ArgumentNullException("container");
            var behavior = container.GetBehavior<IPlacementBehavior>();
            if (behavior == null || !behavior.CanPlace(placedItems, type, PlacementAlignment.Center)) return null;
            var group = container.Context.OpenGroup("Insert", placedItems);
            var content = container.ContentProperty;
            var list = content.ValueOnInstance as System.Collections.IList;
            foreach (var item in placedItems)
            {
                var added = item;
                Action add = () =>
                {
                    added.Parent = container;
                    added.ParentProperty = content;
                    content.CollectionElements.Add(added);
                    if (list != null) list.Add(added.Component);
                };
                add();
                container.Context.Record(() =>
                {
                    content.CollectionElements.Remove(added);
                    if (list != null) list.Remove(added.Component);
                    added.Parent = null;
                }, add);
            }
            var op = new PlacementOperation(placedItems, type);
            for (int i = 0; i < placedItems.Count; i++)
            {
                var info = op.placedItems[i];
                info.Bounds = positions[i];
                behavior.SetPosition(info);
            }
            op.outerGroup = group;
            return op;
        }

        ChangeGroup outerGroup;

        public void Commit()
        {
            if (done) throw new InvalidOperationException("The operation has ended.");
            done = true;
            if (CurrentContainerBehavior != null) CurrentContainerBehavior.EndPlacement(this);
            if (changeGroup != null) changeGroup.Commit();
            if (outerGroup != null) outerGroup.Commit();
        }

        public void Abort()
        {
            if (done) return;
            done = true;
            if (CurrentContainerBehavior != null) CurrentContainerBehavior.EndPlacement(this);
            if (changeGroup != null) changeGroup.Abort();
            if (outerGroup != null) outerGroup.Abort();
        }
    }
}
