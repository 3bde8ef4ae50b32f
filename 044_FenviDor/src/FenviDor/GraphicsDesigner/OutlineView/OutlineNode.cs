/*
 * Builds and maintains a tree of view-model nodes for an outline view of a design surface, with
 * one node per DesignItem, and keeps selection, design-time lock and design-time visibility in
 * sync in both directions. Nodes are created only through Create, which caches them in a factory
 * stored on the item's service container. Each node fills its Children from the item's content
 * property and rebuilds them asynchronously when that property changes. Edits made through a node
 * are wrapped in change groups opened on the DesignItem, and flags stop the node from reacting to
 * the property notifications its own edits cause. The static LockAll, UnlockAll, HideAll and
 * ShowAll methods walk a subtree inside one outer change group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ModelTools = ICSharpCode.WpfDesign.Designer.ModelTools;

namespace FenviDor.GraphicsDesigner.OutlineView
{
    /// <summary>
    /// The only constructor is private, so nodes come from Create. That constructor subscribes the
    /// node to its item, to its name and icon providers, and to both selection services.
    /// </summary>
    public class OutlineNode : INotifyPropertyChanged
    {
        private readonly NameProvider _nameProvider;
        private readonly IconProvider _iconProvider;

        /// <summary>
        /// These two flags are set only while Hide/Show and Lock/Unlock write the attached
        /// properties. They let DesignItem_OnPropertyChanged ignore the echo of the node's own
        /// write, because the public setters update the backing field and raise the notification
        /// themselves.
        /// </summary>
        private bool _isChangingVisibility;
        private bool _isChangingLock;
        /// <summary>
        /// This flag is true from the moment a content change queues a rebuild until that rebuild
        /// has run, so a burst of content changes costs only one rebuild.
        /// </summary>
        private bool _rebuildPending;

        [NotNull]
        public DesignItem DesignItem { get; private set; }

        [NotNull]
        public ISelectionService SelectionService => DesignItem.Services.Selection;

        [NotNull]
        public Services.IGroupSelectionService GroupSelectionService => DesignItem.Context.Services.GetRequiredService<Services.IGroupSelectionService>();

        private bool _isExpanded;

        public bool IsExpanded
        {
            get { return _isExpanded; }

            set
            {
                if (value == _isExpanded)
                    return;

                _isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private bool _isSelected;

        public bool IsSelected
        {
            get { return _isSelected; }

            set
            {
                if (value == _isSelected)
                {
                    return;
                }

                // The field is set before the selection services are touched. If they raise
                // SelectionChanged during the call, UpdateIsSelected finds the field already equal
                // and raises no second IsSelected notification.
                _isSelected = value;

                SetSelectedInternal(value);

                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// An item outside a group goes straight into the main selection. For an item inside a
        /// group, the main selection gets its outermost group item. A non-group member then also
        /// becomes the group selection, or the group selection is cleared when deselecting. A
        /// nested group item only toggles its root group.
        /// </summary>
        private void SetSelectedInternal(bool selected)
        {
            if (!DesignItem.IsInGroup())
            {
                SelectionService.SetSelectedComponents(new[] { DesignItem }, selected ? SelectionTypes.Add : SelectionTypes.Remove);
            }
            else
            {
                SelectionService.SetSelectedComponents(new[] { DesignItem.FindRootParentGroupItem() }, selected ? SelectionTypes.Add : SelectionTypes.Remove);
                if (!DesignItem.IsGroupItem())
                {
                    GroupSelectionService.SetSelectedComponent(selected ? DesignItem : null, false);
                }
            }
        }

        private bool _isRoot;

        public bool IsRoot
        {
            get { return _isRoot; }
            // The value is set once, in the constructor, by comparing the item with the context's
            // root item.
            private set { _isRoot = value; }
        }

        [NotNull]
        public ObservableCollection<OutlineNode> Children { get; private set; }

        [CanBeNull]
        public ImageSource Icon => _iconProvider.Icon;

        public string Name => _nameProvider.Name;

        public bool IsDesignTimeLocked
        {
            get { return _isLockedValue; }

            set
            {
                if (value == _isLockedValue)
                    return;

                // Lock or Unlock writes the model first. Because _isChangingLock is set during
                // that write, the resulting IsLocked notification is skipped and the field is
                // updated here instead.
                if (value)
                {
                    Lock();
                }
                else
                {
                    Unlock();
                }

                _isLockedValue = value;
                OnPropertyChanged("IsDesignTimeLocked");
            }
        }

        private bool _isVisible;

        public bool IsDesignTimeVisible
        {
            get
            {
                return _isVisible;
            }
            set
            {
                if (value == _isVisible)
                    return;

                if (value)
                {
                    Show();
                }
                else
                {
                    Hide();
                }

                _isVisible = value;
                OnPropertyChanged(nameof(IsDesignTimeVisible));
            }
        }

        private void Lock()
        {
            _isChangingLock = true;
            // Lock writes true to the IsLocked attached property in its own change group. Unlock
            // resets the property rather than writing false, so an unlocked item carries no stored
            // value.
            using (var group = DesignItem.OpenGroup(ICSharpCode.Core.StringParser.Parse("${res:Outline.Lock}")))
            {
                DesignItem.Properties.GetAttachedProperty(DesignTimeProperties.IsLockedProperty).SetValue(true);
                group.Commit();
            }

            _isChangingLock = false;
        }

        private void Unlock()
        {
            _isChangingLock = true;
            using (var group = DesignItem.OpenGroup(ICSharpCode.Core.StringParser.Parse("${res:Outline.ResetLock}")))
            {
                DesignItem.Properties.GetAttachedProperty(DesignTimeProperties.IsLockedProperty).Reset();
                group.Commit();
            }

            _isChangingLock = false;
        }

        /// <summary>
        /// All per-node change groups opened by the setters are nested inside this one outer group,
        /// so locking the whole subtree forms a single change.
        /// </summary>
        public static void LockAll([NotNull] OutlineNode outlineNode)
        {
            if (outlineNode == null)
                throw new ArgumentNullException(nameof(outlineNode));
            using (
                var x =
                    outlineNode.DesignItem.OpenGroup(
                        StringParser.Parse("${res:Outline.LockAll}")))
            {
                LockNode(outlineNode, true);
                x.Commit();
            }

        }

        public static void UnlockAll([NotNull] OutlineNode outlineNode)
        {
            if (outlineNode == null)
                throw new ArgumentNullException(nameof(outlineNode));
            using (
                var x =
                    outlineNode.DesignItem.OpenGroup(
                        StringParser.Parse("${res:Outline.UnlockAll}")))
            {
                LockNode(outlineNode, false);
                x.Commit();
            }
        }

        /// <summary>
        /// This is a depth-first walk over the current Children. The context's root item is
        /// skipped, but its children are still visited. Nodes already in the target state return
        /// early in the setter and open no group.
        /// </summary>
        private static void LockNode(object node, bool value)
        {
            var n = (OutlineNode)node;
            if (n.DesignItem != n.DesignItem.Context.RootItem)
            {
                n.IsDesignTimeLocked = value;
            }

            foreach (var child in n.Children)
            {
                LockNode(child, value);
            }
        }

        private void Hide()
        {
            _isChangingVisibility = true;
            using (var group = DesignItem.OpenGroup(ICSharpCode.Core.StringParser.Parse("${res:Outline.Hide}")))
            {
                // Hiding stores a hidden flag on the item, while Show calls ResetHidden to clear
                // that stored value instead of writing a visible one.
                DesignItemExtension.SetHidden(DesignItem, true);
                group.Commit();
            }

            _isChangingVisibility = false;
        }

        private void Show()
        {
            _isChangingVisibility = true;
            using (var group = DesignItem.OpenGroup(ICSharpCode.Core.StringParser.Parse("${res:Outline.ResetHide}")))
            {
                DesignItemExtension.ResetHidden(DesignItem);
                group.Commit();
            }

            _isChangingVisibility = false;
        }

        public static void HideAll([NotNull] OutlineNode outlineNode)
        {
            if (outlineNode == null)
                throw new ArgumentNullException(nameof(outlineNode));
            using (
                var x =
                    outlineNode.DesignItem.OpenGroup(
                        StringParser.Parse("${res:Outline.HideAll}")))
            {
                SetVisibility(outlineNode, true);
                x.Commit();
            }
        }
        public static void ShowAll([NotNull] OutlineNode outlineNode)
        {
            if (outlineNode == null)
                throw new ArgumentNullException(nameof(outlineNode));
            using (
                var x =
                    outlineNode.DesignItem.OpenGroup(
                        StringParser.Parse("${res:Outline.ShowAll}")))
            {
                SetVisibility(outlineNode, false);
                x.Commit();
            }
        }

        /// <summary>
        /// Here b is the hidden state: HideAll passes true, so each non-root node gets
        /// IsDesignTimeVisible false, and ShowAll passes false. Like LockNode, this skips the root
        /// item but still recurses into its children.
        /// </summary>
        private static void SetVisibility(object node, bool b)
        {
            var n = (OutlineNode)node;
            if (n.DesignItem != n.DesignItem.Context.RootItem)
            {
                n.IsDesignTimeVisible = !b;
            }

            foreach (var child in n.Children)
            {
                SetVisibility(child, b);
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotNull]
        public static OutlineNode Create([NotNull] DesignItem designItem)
        {
            if (designItem == null)
                throw new ArgumentNullException(nameof(designItem));
            // The factory is registered on the item's service container on first use. Later calls
            // for items sharing that container reuse its cache and get the same node for the same
            // DesignItem, so rebuilt child lists do not create or subscribe duplicate nodes.
            var node = designItem.Services.GetService<NodeFactory>();
            if (node == null)
            {
                node = new NodeFactory();
                designItem.Services.AddService(typeof(NodeFactory), node);
            }

            return node.GetOrCreate(designItem);
        }

        /// <summary>
        /// Children are set before the null check. Visibility is read from the item's stored
        /// IsHidden value and later follows IsHidden notifications.
        /// </summary>
        private OutlineNode([NotNull] DesignItem designItem)
        {
            Children = new ObservableCollection<OutlineNode>();

            if (designItem == null)
                throw new ArgumentNullException(nameof(designItem));

            DesignItem = designItem;
            IsRoot = DesignItem == designItem.Context.RootItem;
            // RebuildChildren calls Create for each child item, so the whole subtree below this
            // item is built here, before this node hooks its own events.
            RebuildChildren();
            UpdateLockedState();
            _isVisible = !DesignItemExtension.IsHidden(DesignItem);

            DesignItem.PropertyChanged += DesignItem_OnPropertyChanged;

            _nameProvider = new NameProvider(designItem);
            _nameProvider.PropertyChanged += NameService_OnPropertyChanged;
            _iconProvider = new IconProvider(designItem);
            _iconProvider.PropertyChanged += IconUriOnPropertyChanged;

            SelectionService.SelectionChanged += OnSelectionChanged;
            GroupSelectionService.SelectionChanged += OnGroupSelectionChanged;
        }

        /// <summary>
        /// An empty property name is the INotifyPropertyChanged signal that all properties changed,
        /// so it is forwarded as a Name change too.
        /// </summary>
        private void NameService_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                OnPropertyChanged("Name");
            }
            else if (e.PropertyName == string.Empty)
            {
                OnPropertyChanged("Name");
            }
        }

        private void IconUriOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty property name is forwarded as an Icon change, the same way as for Name.
            if (e.PropertyName == "Icon")
            {
                OnPropertyChanged("Icon");
            }
            else if (e.PropertyName == string.Empty)
            {
                OnPropertyChanged("Icon");
            }
        }

        private void DesignItem_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Content changes are coalesced. The first one queues RebuildChildren on the message
            // loop at Normal priority, and later ones are dropped until it has run. For example,
            // three content notifications before the loop runs still lead to a single clear and
            // refill of Children.
            if (e.PropertyName == DesignItem.ContentPropertyName)
            {
                if (_rebuildPending)
                {
                    return;
                }

                _rebuildPending = true;
                FenviDor.Services.Fs.MessageLoop.InvokeAsync(() =>
                                              {
                                                  RebuildChildren();
                                                  _rebuildPending = false;
                                              }, DispatcherPriority.Normal);
            }
            else if (e.PropertyName == DesignTimeProperties.IsHiddenProperty.Name)
            {
                // Notifications caused by this node's own Hide/Show are ignored, because the
                // setter updates the field and raises IsDesignTimeVisible itself.
                if (_isChangingVisibility)
                {
                    return;
                }

                _isVisible = !DesignItemExtension.IsHidden(DesignItem);
                OnPropertyChanged("IsDesignTimeVisible");
            }
            else if (e.PropertyName == DesignTimeProperties.IsLockedProperty.Name)
            {
                if (_isChangingLock)
                {
                    return;
                }

                // A lock change made elsewhere, such as by LockAll on another node or by undo, is
                // re-read from the model and then announced.
                UpdateLockedState();
                OnPropertyChanged("IsDesignTimeLocked");
            }
        }

        private void OnSelectionChanged(object sender, DesignItemCollectionEventArgs e)
        {
            // Items inside a group are tracked by OnGroupSelectionChanged instead, because for
            // them the main selection holds their root group rather than the item.
            if (!DesignItem.IsInGroup())
            {
                UpdateIsSelected(DesignItem.Services.Selection.IsComponentSelected(DesignItem));
            }
        }

        private void OnGroupSelectionChanged(object sender, Services.GroupSelectionChangedEventArgs e)
        {
            if (DesignItem.IsInGroup())
            {
                UpdateIsSelected(GroupSelectionService.IsComponentSelected(DesignItem));
            }
        }

        /// <summary>
        /// This writes the field directly, not through IsSelected, so a change reported by a
        /// service is mirrored in the view without being written back to the services.
        /// </summary>
        private void UpdateIsSelected(bool selected)
        {
            if (selected != IsSelected)
            {
                _isSelected = selected;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Children are cleared and refilled from the content property. A collection contributes
        /// its elements and a single value contributes itself. A null value, or an item with no
        /// content property, leaves no children. Because nodes come from Create, items that stayed
        /// keep the same node objects.
        /// </summary>
        private void RebuildChildren()
        {
            Children.Clear();
            if (DesignItem.ContentPropertyName != null)
            {
                var x = DesignItem.ContentProperty;
                if (x.IsCollection)
                {
                    AddChildNodes(x.CollectionElements);
                }
                else
                {
                    if (x.Value != null)
                    {
                        AddChildNodes(new[] { x.Value });
                    }
                }
            }
        }

        private void AddChildNodes(IEnumerable<DesignItem> items)
        {
            // Children are ordered by ascending z-index, and ghost elements are left out. An item
            // that cannot be selected gets no node of its own; its content is flattened into this
            // node instead. For example, a non-selectable wrapper holding two selectable shapes
            // yields two direct children here.
            foreach (var child in items.OrderBy(x => DesignItemExtension.GetZIndex(x)).Where(item => !GhostRectangles.GhostRectangleFactory.IsGhostElement(item.View)))
            {
                if (ModelTools.CanSelectComponent(child))
                {
                    var childNode = Create(child);
                    Children.Add(childNode);
                }
                else
                {
                    var collection = child.ContentProperty;
                    if (collection != null)
                    {
                        if (collection.IsCollection)
                        {
                            AddChildNodes(collection.CollectionElements);
                        }
                        else
                        {
                            if (collection.Value != null)
                            {
                                AddChildNodes(new[] { collection.Value });
                            }
                        }
                    }
                }
            }
        }

        private bool _isLockedValue;

        private void UpdateLockedState()
        {
            // A missing value, or a value that is not a bool, counts as unlocked.
            _isLockedValue = DesignItem
                            .Properties.GetAttachedProperty(DesignTimeProperties.IsLockedProperty)
                            .ValueOnInstance as bool? ?? false;
        }

        private sealed class NodeFactory
        {
            /// <summary>
            /// The cache holds one node per DesignItem seen by this factory, so repeated
            /// GetOrCreate calls return the first node built for that item.
            /// </summary>
            private readonly Dictionary<DesignItem, OutlineNode> _cache;

            [NotNull]
            public OutlineNode GetOrCreate([NotNull] DesignItem designItem)
            {
                if (designItem == null)
                    throw new ArgumentNullException(nameof(designItem));
                OutlineNode node;
                if (!_cache.TryGetValue(designItem, out node))
                {
                    node = new OutlineNode(designItem);
                    _cache[designItem] = node;
                }

                return node;
            }

            public NodeFactory()
            {
                _cache = new Dictionary<DesignItem, OutlineNode>();
            }
        }
    }
}
