/*
 * A view-model node for a tree: its settable properties store a value and raise a change
 * notification, mostly only when the value actually differs. Expanding runs a cancellable
 * Expanding event, sets the flag, pushes expansion up through TreeNode parents, then raises
 * Expanded. A replaceable context-menu collection keeps a change handler attached so that
 * HasContextMenu notifications follow item adds and removals. Virtual empty hooks let subclasses
 * react to clicks, checkbox toggles and name updates.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Torvoto.Presentation;
using ICSharpCode.Core.Presentation;

namespace Torvoto.Core
{
    public class TreeNode : ParentBase, ITreeNodeNameUpdate
    {
        bool isSelected;
        bool isChecked;
        bool showIcon;
        double iconWidth;
        double iconHeight;
        string iconKey;
        string name;
        bool isExpanded = false;
        /// <summary>
        /// Null means never assigned; the ShowCheckbox getter reads that as true.
        /// </summary>
        bool? showCheckbox;

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                // Unlike the other setters there is no equality check: every assignment, even of
                // the same value, raises the notification and calls CheckBoxClick.
                isChecked = value;
                OnPropertyChanged("IsChecked");
                CheckBoxClick();
            }
        }

        public bool ShowIcon
        {
            get
            {
                return showIcon;
            }
            set
            {
                if (showIcon != value)
                {
                    showIcon = value;
                    OnPropertyChanged("ShowIcon");
                }
            }
        }

        public double IconWidth
        {
            get
            {
                return iconWidth;
            }
            set
            {
                // Compared with a tolerance rather than ==, so a value differing only by
                // floating-point rounding raises no notification; IconHeight works the same way.
                if (!DoubleUtil.AreClose(iconWidth, value))
                {
                    iconWidth = value;
                    OnPropertyChanged("IconWidth");
                }
            }
        }

        public double IconHeight
        {
            get
            {
                return iconHeight;
            }
            set
            {
                if (!DoubleUtil.AreClose(iconHeight, value))
                {
                    iconHeight = value;
                    OnPropertyChanged("IconHeight");
                }
            }
        }

        public string IconKey
        {
            get
            {
                return iconKey;
            }
            set
            {
                if (iconKey != value)
                {
                    iconKey = value;
                    OnPropertyChanged("IconKey");
                }
            }
        }

        public virtual string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (name != value)
                {
                    name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (isExpanded != value)
                {
                    // Only expanding is cancellable; collapsing skips Expanding entirely. If a
                    // handler sets Cancel, the flag stays false and nothing is notified.
                    if (value)
                    {
                        var e = new TreeNodeExpandingEventArgs(this);
                        OnExpanding(e);
                        if (e.Cancel)
                            return;
                    }

                    isExpanded = value;
                    OnPropertyChanged("IsExpanded");

                    // Collapsing ends here, leaving parents and the Expanded event untouched.
                    if (!value)
                        return;

                    // The parent's setter recurses upward, so expanding a deep node opens each
                    // ancestor in turn, stopping at a non-TreeNode parent or one already expanded.
                    // A parent's Expanding handler may cancel, leaving this node expanded under a
                    // collapsed parent. Ancestors raise Expanded before this node does.
                    var treeNode = Parent as TreeNode;
                    if (treeNode != null)
                        treeNode.IsExpanded = true;

                    var arg = new TreeNodeExpandedEventArgs(this);
                    OnExpanded(arg);
                } 
            }
        }

        public bool ShowCheckbox
        {
            // Until assigned, checkboxes show by default.
            get { return showCheckbox ?? true; }
            set 
            {
                // No equality check, so every assignment notifies.
                showCheckbox = value;
                OnPropertyChanged("ShowCheckbox");
            }
        }

        public void Expand()
        {
            IsExpanded = true;
        }

        public virtual void Click()
        {
        }

        public virtual void DoubleClick()
        {
        }

        public virtual void CheckBoxClick()
        {
        }

        public event EventHandler<TreeNodeExpandingEventArgs> Expanding;
        public event EventHandler<TreeNodeExpandedEventArgs> Expanded;

        protected virtual void OnExpanding(TreeNodeExpandingEventArgs args)
        {
            // Handlers receive the same args object, and the IsExpanded setter reads its Cancel
            // flag after this returns.
            if (Expanding != null)
                Expanding.Invoke(this, args);
        }

        protected virtual void OnExpanded(TreeNodeExpandedEventArgs args)
        {
            if (Expanded != null)
                Expanded.Invoke(this, args);
        }

        public TreeNode()
        {
            // Starting with an empty, watched collection makes HasContextMenu false and lets later
            // additions update it.
            contextMenu = new ObservableCollection<MenuNode>();
            contextMenu.CollectionChanged += ContextMenu_CollectionChanged;
        }

        private ObservableCollection<MenuNode> contextMenu;

        public ObservableCollection<MenuNode> ContextMenu
        {
            get { return contextMenu; }
            set
            {
                // The old collection is detached before the swap so its later changes stop raising
                // HasContextMenu here. Null is accepted and makes HasContextMenu false.
                if (contextMenu == value)
                    return;
                if (contextMenu != null)
                    contextMenu.CollectionChanged -= ContextMenu_CollectionChanged;
                contextMenu = value;
                if (contextMenu != null)
                    contextMenu.CollectionChanged += ContextMenu_CollectionChanged;
                OnPropertyChanged("ContextMenu");
                // A swap can change HasContextMenu without any collection event, so it is raised
                // explicitly.
                OnPropertyChanged("HasContextMenu");
            }
        }

        public bool HasContextMenu
        {
            get { return ContextMenu != null && ContextMenu.Count > 0; }
        }

        /// <summary>
        /// Attached to the current collection: adding or removing items notifies
        /// HasContextMenu.
        /// </summary>
        void ContextMenu_CollectionChanged(object o, System.Collections.Specialized.NotifyCollectionChangedEventArgs t)
        {
            OnPropertyChanged("HasContextMenu");
        }

        public void ExpandAll()
        {
            // Already-expanded nodes skip Expand, but recursion still descends into each child. If
            // Expanding is cancelled here, the children are expanded anyway.
            if (!isExpanded)
                Expand();

            // The loop casts each child, so every element of Children must be a TreeNode or the
            // cast throws.
            foreach (TreeNode treeNode in Children)
            {
                treeNode.ExpandAll();
            }
        }

        public virtual void RightClick()
        {
        }

        public virtual void UpdateName()
        {

        }
    }
}
