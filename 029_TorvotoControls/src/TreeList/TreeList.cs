using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Torvoto.Controls.TreeList
{
    /// <summary>
    /// A list whose rows are the items of an <see cref="ITreeModel"/>: the top items, and under each expanded item
    /// its children, indented by depth. Each row is a <see cref="TreeNode"/> whose Tag is the model's item.
    /// </summary>
    public class TreeList : ListView
    {
        private readonly ObservableCollection<TreeNode> _rows = new ObservableCollection<TreeNode>();
        private ITreeModel _model;

        public TreeList()
        {
            ItemsSource = _rows;
            var row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var expander = new FrameworkElementFactory(typeof(ToggleButton));
            expander.SetValue(ContentControl.ContentProperty, "+");
            expander.SetValue(WidthProperty, 16.0);
            expander.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsExpanded"));
            expander.SetBinding(VisibilityProperty, new Binding("HasChildren") { Converter = new BooleanToVisibilityConverter() });
            row.AppendChild(expander);
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Tag"));
            row.AppendChild(text);
            ItemTemplate = new DataTemplate { VisualTree = row };
        }

        /// <summary>The tree shown; setting it shows its top items, collapsed.</summary>
        public ITreeModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                _rows.Clear();
                if (_model != null)
                {
                    foreach (TreeNode node in CreateChildren(null))
                    {
                        _rows.Add(node);
                    }
                }
            }
        }

        internal IList<TreeNode> CreateChildren(TreeNode parent)
        {
            var children = new List<TreeNode>();
            foreach (object item in _model.GetChildren(parent == null ? null : parent.Tag))
            {
                children.Add(new TreeNode(this, parent, item));
            }
            return children;
        }

        internal bool HasChildren(TreeNode node)
        {
            return _model != null && _model.HasChildren(node.Tag);
        }

        internal void Expand(TreeNode node)
        {
            int index = _rows.IndexOf(node);
            if (index < 0)
            {
                return;
            }
            foreach (TreeNode child in node.Children)
            {
                _rows.Insert(++index, child);
                if (child.IsExpanded)
                {
                    Expand(child);
                    index = LastVisibleIndex(child);
                }
            }
        }

        internal void Collapse(TreeNode node)
        {
            int index = _rows.IndexOf(node);
            if (index < 0)
            {
                return;
            }
            while (index + 1 < _rows.Count && _rows[index + 1].Level > node.Level)
            {
                _rows.RemoveAt(index + 1);
            }
        }

        private int LastVisibleIndex(TreeNode node)
        {
            int index = _rows.IndexOf(node);
            while (index + 1 < _rows.Count && _rows[index + 1].Level > node.Level)
            {
                index++;
            }
            return index;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var container = element as Control;
            var node = item as TreeNode;
            if (container != null && node != null)
            {
                container.Padding = new Thickness(node.Level * 16, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// One row of a <see cref="TreeList"/>: a model item (<see cref="Tag"/>), its parent row and, read when first
    /// expanded, its children.
    /// </summary>
    public class TreeNode : INotifyPropertyChanged
    {
        private readonly TreeList _tree;
        private IList<TreeNode> _children;
        private bool _isExpanded;

        internal TreeNode(TreeList tree, TreeNode parent, object tag)
        {
            _tree = tree;
            Parent = parent;
            Tag = tag;
            Level = parent == null ? 0 : parent.Level + 1;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Tag { get; private set; }

        public TreeNode Parent { get; private set; }

        public int Level { get; private set; }

        public bool HasChildren
        {
            get { return _tree.HasChildren(this); }
        }

        public IList<TreeNode> Children
        {
            get { return _children ?? (_children = _tree.CreateChildren(this)); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded)
                {
                    return;
                }
                _isExpanded = value;
                if (value)
                {
                    _tree.Expand(this);
                }
                else
                {
                    _tree.Collapse(this);
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsExpanded"));
            }
        }
    }
}
