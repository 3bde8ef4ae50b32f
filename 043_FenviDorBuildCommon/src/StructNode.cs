/*
 * Tree node for showing decoded binary structures in a bound tree view. Each node owns a field
 * list and a child list whose overridden insert and replace methods set the back-references. An
 * added field's ParentNode, and an added child's Parent, are set to this node. IsExpanded and
 * IsSelected raise change notifications through Caliburn.Micro's PropertyChangedBase so the view
 * follows them. ExpendParents climbs those Parent links to reveal a node.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;

namespace FenviDor.Build.Common
{
    public class StructNode : PropertyChangedBase
    {
        private bool _isExpanded;
        private bool _isSelected;

        public StructNode(Uri icon, string text, string description = null,
                          StructNodeType nodeType = StructNodeType.None)
        {
            Icon = icon;
            Text = text;
            // Text starts black; other code can swap the brush, for example to mark differences.
            FontColor = Brushes.Black;
            Description = description;
            NodeType = nodeType;

            // Both lists take this node so they can set back-references on insert; creating them
            // here means Fields and Children are never null.
            Fields = new FieldList(this);
            Children = new ReferenceList(this);
        }

        public Uri Icon { get; set; }
        public string Text { get; set; }
        public SolidColorBrush FontColor { get; set; }
        public string Description { get; set; }
        public IStructBase Source { get; set; }
        public StructNodeType NodeType { get; set; }

        [NotNull]
        public ObservableCollection<IFieldItem> Fields { get; private set; }

        [NotNull]
        public ObservableCollection<StructNode> Children { get; private set; }
        /// <summary>
        /// Set only by ReferenceList when this node is added to another node's Children; it stays
        /// null for a root or unattached node.
        /// </summary>
        public StructNode Parent { get; private set; }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                NotifyOfPropertyChange(() => IsSelected);
            }
        }

        /// <summary>
        /// Walks Parent links up to the root and expands every ancestor but not this node. A node
        /// with no Parent changes nothing.
        /// </summary>
        public void ExpendParents()
        {
            for (StructNode parent = Parent; parent != null; parent = parent.Parent)
            {
                parent.IsExpanded = true;
            }
        }

        /// <summary>
        /// Selecting alone would not reveal a node inside a collapsed branch, so ancestors are
        /// expanded too.
        /// </summary>
        public void SelectAndExpendParents()
        {
            IsSelected = true;
            ExpendParents();
        }

        #region nested

        private class FieldList : ObservableCollection<IFieldItem>
        {
            [NotNull] private readonly StructNode _parentNode;

            public FieldList([NotNull] StructNode parentNode)
            {
                if (parentNode == null)
                {
                    throw new ArgumentNullException("parentNode");
                }
                _parentNode = parentNode;
            }

            /// <summary>
            /// Add and Insert both go through InsertItem, so every added field gets its ParentNode
            /// set. RemoveItem is not overridden, so a removed field keeps pointing here.
            /// </summary>
            protected override void InsertItem(int index, IFieldItem item)
            {
                base.InsertItem(index, item);
                item.SetParentNode(_parentNode);
            }

            protected override void SetItem(int index, IFieldItem item)
            {
                IFieldItem oldItem = this[index];
                base.SetItem(index, item);
                // Replacing an item with the same instance skips re-parenting.
                if (oldItem == item)
                {
                    return;
                }
                item.SetParentNode(_parentNode);
            }
        }

        private class ReferenceList : ObservableCollection<StructNode>
        {
            [NotNull] private readonly StructNode _parentNode;

            public ReferenceList([NotNull] StructNode parentNode)
            {
                if (parentNode == null)
                {
                    throw new ArgumentNullException("parentNode");
                }
                _parentNode = parentNode;
            }

            protected override void InsertItem(int index, StructNode item)
            {
                base.InsertItem(index, item);
                // A node added to a second Children list takes that list's owner as Parent; the
                // first list still holds it.
                item.Parent = _parentNode;
            }

            protected override void SetItem(int index, StructNode item)
            {
                StructNode oldItem = this[index];
                base.SetItem(index, item);
                if (oldItem == item)
                {
                    return;
                }
                item.Parent = _parentNode;
            }
        }

        #endregion
    }
}
