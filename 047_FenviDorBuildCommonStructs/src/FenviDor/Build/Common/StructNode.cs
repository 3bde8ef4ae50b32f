/*
 * Tree node for the struct view. Each node holds a label, icon, font colour, its decoded fields
 * and its child nodes. It derives from Caliburn.Micro's PropertyChangedBase so that the expansion
 * and selection flags can notify a bound view. Fields and Children are private
 * ObservableCollection subclasses that set the back-reference on every item added or replaced.
 * Parent and each field's ParentNode therefore follow membership without callers assigning them.
 * SelectAndExpendParents relies on those Parent links to walk up to the root.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media;
using Caliburn.Micro;
using Torvoto.Annotations;

namespace FenviDor.Build.Common
{
    [DebuggerDisplay("{Text}")]
    public class StructNode : PropertyChangedBase
    {
        public StructNode(Uri icon, string text, string description = null,
            StructNodeType nodeType = StructNodeType.None)
        {
            Icon = icon;
            Text = text;
            FontColor = Brushes.Black;
            Description = description;
            NodeType = nodeType;
            Fields = new FieldList(this);
            Children = new ReferenceList(this);
        }

        /// <summary>
        /// Only InsertItem and SetItem are overridden, because Add, Insert and the indexer setter
        /// of Collection all route through them; each entry point therefore sets the field's
        /// parent.
        /// </summary>
        private class FieldList : ObservableCollection<IFieldItem>
        {
            private readonly StructNode _parentNode;

            public FieldList(StructNode parentNode)
            {
                if (parentNode == null)
                {
                    throw new ArgumentNullException("parentNode");
                }
                _parentNode = parentNode;
            }

            protected override void InsertItem(int index, IFieldItem item)
            {
                base.InsertItem(index, item);
                item.SetParentNode(_parentNode);
            }

            protected override void SetItem(int index, IFieldItem item)
            {
                var originalItem = this[index];
                base.SetItem(index, item);
                // Putting the same item back at its own index skips setting the parent again.
                if (originalItem == item)
                {
                    return;
                }
                item.SetParentNode(_parentNode);
            }
        }

        private class ReferenceList : ObservableCollection<StructNode>
        {
            private readonly StructNode _parentNode;

            public ReferenceList(StructNode parentNode)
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
                // Parent has a private setter, and this nested class may still assign it because
                // nested types can reach the private members of the type that contains them.
                item.Parent = _parentNode;
            }

            protected override void SetItem(int index, StructNode item)
            {
                var originalItem = this[index];
                base.SetItem(index, item);
                if (originalItem == item)
                {
                    return;
                }
                item.Parent = _parentNode;
            }
        }

        public Uri Icon { get; set; }
        /// <summary>
        /// Icon, Text, FontColor and the other plain properties raise no change notification; only
        /// IsExpanded and IsSelected do, so a bound view is not told when the others change.
        /// </summary>
        public string Text { get; set; }

        public SolidColorBrush FontColor { get; set; }
        public string Description { get; set; }
        public IStructBase Source { get; set; }
        public StructNodeType NodeType { get; set; }

        /// <summary>
        /// 属性节点
        /// </summary>
        [NotNull]
        public ObservableCollection<IFieldItem> Fields { get; private set; }

        /// <summary>
        /// 子节点
        /// </summary>
        [NotNull]
        public ObservableCollection<StructNode> Children { get; private set; }

        public StructNode Parent { get; private set; }

        private bool _isExpanded;

        /// <summary>
        /// The setter notifies even when the new value equals the old one.
        /// </summary>
        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                _isExpanded = value;
                NotifyOfPropertyChange(() => IsExpanded);
            }
        }

        private bool _isSelected;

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
        /// Climbs the Parent links to the root and expands each ancestor but not this node itself;
        /// a node with no parent changes nothing.
        /// </summary>
        public void ExpendParents()
        {
            var parent = Parent;
            while (parent != null)
            {
                parent.IsExpanded = true;
                parent = parent.Parent;
            }
        }

        /// <summary>
        /// Selects this node first, then opens every ancestor so the selected node sits inside
        /// expanded branches.
        /// </summary>
        public void SelectAndExpendParents()
        {
            IsSelected = true;
            ExpendParents();
        }
    }
}
