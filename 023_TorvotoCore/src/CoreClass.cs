/*
 * Models the view-model side of a tree control. MenuNode describes one context-menu entry through
 * a caption, an icon, an action and an availability predicate. TreeNode holds per-item display
 * state and raises change notifications through OnPropertyChanged, which it inherits from
 * ParentBase. Expanding a node raises a cancellable Expanding event, stores the flag, expands each
 * ancestor TreeNode in turn, and then raises Expanded. The ContextMenu setter moves the
 * collection-change subscription to the new collection, so HasContextMenu notifications keep
 * following whichever menu is attached.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Torvoto.Presentation;

namespace Torvoto.Core
{
    /// <summary>
    /// None of these setters call OnPropertyChanged, so a change made after a binding has read a
    /// value is not announced by this class.
    /// </summary>
    public class MenuNode : ParentBase
    {
        private string caption;
        /// <summary>
        /// Схватывает текст кнопки
        /// </summary>
        public string Caption { get { return caption; } set { caption = value; } }

        private Uri iconUri;
        /// <summary>
        /// Добавляет изображение к кнопке
        /// </summary>
        public Uri IconUri { get { return iconUri; } set { iconUri = value; } }

        private Action action;
        /// <summary>
        /// Действие выбранное при нажатии на кнопку
        /// </summary>
        public Action Action { get { return action; } set { action = value; } }

        private Func<bool> canAction;
        /// <summary>
        /// Возвращает true или false в зависимости от того можно ли выбрать данный эллемент или нельзя
        /// </summary>
        public Func<bool> CanAction { get { return canAction; } set { canAction = value;  } }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool _CheckCanAction() { return (CanAction == null) || (CanAction()); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _RunAction() { if (Action != null) Action(); }

        /// <summary>
        /// Логическое выражение, по которому будет включаться или отключаться клавиша в контекстном меню. 
        /// Если параметр не задан, определение доступности клавиши производится с помощью метода CanAction
        /// </summary>
        private ICommand command;
        public ICommand Command { get { return command; } set { command = value; } }
        private bool? isEnabled;
        public bool? IsEnabled { get { return isEnabled; } set { isEnabled = value; } }
    }

    /// <summary>
    /// Click, DoubleClick, RightClick, CheckBoxClick and UpdateName are empty virtual hooks for
    /// subclasses to override.
    /// </summary>
    public class TreeNode : ParentBase, ITreeNodeNameUpdate
    {
        private bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                if (isSelected == value)
                    return;
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private bool isChecked = false;
        public bool IsChecked
        {
            get { return isChecked; }
            set
            {
                // There is no equality guard here, so every assignment raises the notification and
                // calls CheckBoxClick, even when the value does not change or is set from code.
                isChecked = value;
                OnPropertyChanged("IsChecked");
                CheckBoxClick();
            }
        }

        private bool showIcon = false;
        public bool ShowIcon
        {
            get { return showIcon; }
            set
            {
                if (showIcon == value) return;
                showIcon = value;
                this.OnPropertyChanged("ShowIcon");
            }
        }

        private double iconWidth;
        public double IconWidth
        {
            get { return iconWidth; }
            set
            {
                // The comparison goes through DoubleUtil.AreClose rather than ==, and no
                // notification is raised when the two values count as close.
                if (DoubleUtil.AreClose(iconWidth, value)) return;
                iconWidth = value;
                this.OnPropertyChanged("IconWidth");
            }
        }

        private double iconHeight;
        public double IconHeight
        {
            get { return iconHeight; }
            set
            {
                if (DoubleUtil.AreClose(iconHeight, value)) return;
                iconHeight = value;
                this.OnPropertyChanged("IconHeight");
            }
        }

        private string iconKey;
        public string IconKey
        {
            get { return iconKey; }
            set
            {
                if (iconKey == value) return;
                iconKey = value;
                this.OnPropertyChanged("IconKey");
            }
        }
        private string name;
        public virtual string Name
        {
            get { return name; }
            set
            {
                if (name == value)
                    return;
                name = value;
                this.OnPropertyChanged("Name");
            }
        }

        private bool isExpanded = false;
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (value == IsExpanded)
                    return;
                // Only expanding can be cancelled; collapsing raises neither event.
                if (value)
                {
                    TreeNodeExpandingEventArgs expandingArgs = new TreeNodeExpandingEventArgs(this);
                    OnExpanding(expandingArgs);
                    if (expandingArgs.Cancel)
                        return;
                }

                this.isExpanded = value;
                this.OnPropertyChanged("IsExpanded");

                // Expansion climbs the tree recursively. For example, expanding C under a
                // collapsed B under a collapsed A sets C's flag first, then B's, then A's.
                // Expanded then fires for A, B and C in that order, because each ancestor finishes
                // before its child continues. If an ancestor's handler cancels, the climb stops
                // there, but the nodes below it stay expanded.
                TreeNode parent = this.Parent as TreeNode;
                if (IsExpanded && parent != null)
                    parent.IsExpanded = true;

                if (value)
                {
                    TreeNodeExpandedEventArgs expandedArgs = new TreeNodeExpandedEventArgs(this);
                    OnExpanded(expandedArgs);
                }
            }
        }

        private bool? showCheckbox;
        public bool ShowCheckbox
        {
            get
            {
                // An unset value reads as true. The setter has no equality guard, so every
                // assignment raises a notification.
                return (showCheckbox ?? true);
            }
            set
            {
                showCheckbox = value;
                this.OnPropertyChanged("ShowCheckbox");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Expand()
        {
            this.IsExpanded = true;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Click() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void DoubleClick() { }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void CheckBoxClick() { }

        public event EventHandler<TreeNodeExpandingEventArgs> Expanding;
        public event EventHandler<TreeNodeExpandedEventArgs> Expanded;
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnExpanding(TreeNodeExpandingEventArgs args)
        {
            if (Expanding != null)
                Expanding(this, args);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnExpanded(TreeNodeExpandedEventArgs args)
        {
            if (Expanded != null)
                Expanded(this, args);
        }

        private ObservableCollection<MenuNode> contextMenu;
        /// <summary>
        /// Контекстное меню узла.
        /// </summary>
        public ObservableCollection<MenuNode> ContextMenu
        {
            get { return contextMenu; }
            set
            {
                if (contextMenu == value)
                    return;
                // Detaching from the old collection stops that collection from raising
                // HasContextMenu notifications on this node after it has been replaced.
                if (contextMenu != null)
                    contextMenu.CollectionChanged -= _OnContextMenuCollectionChanged;
                contextMenu = value;
                if (contextMenu != null)
                    contextMenu.CollectionChanged += _OnContextMenuCollectionChanged;
                OnPropertyChanged("ContextMenu");
                // HasContextMenu is derived from ContextMenu, so it is announced whenever the
                // collection reference changes.
                OnPropertyChanged("HasContextMenu");
            }
        }
        /// <summary>
        /// Проверяет установленно ли контекстное меню
        /// </summary>
        public bool HasContextMenu
        {
            get
            {
                // An empty collection counts the same as no menu.
                return ((ContextMenu != null) && (ContextMenu.Count > 0));
            }
        }

        /// <summary>
        /// Устанавливает свойство IsExpanded на значение true данному узлу и всем дочерним узлам
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ExpandAll()
        {
            // пытаемся развернуть данный
            Expand();
            //перебираем все дочерние узлы
            foreach (TreeNode node in this.Children)
            {
                // The loop casts each child to TreeNode, so every child must be a TreeNode. Each
                // Expand call also runs through IsExpanded, which means a cancelled Expanding
                // leaves that node collapsed while its children are still visited.
                node.ExpandAll();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void RightClick() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _OnContextMenuCollectionChanged(object o, System.Collections.Specialized.NotifyCollectionChangedEventArgs t)
        {
            // Adding or removing items can flip HasContextMenu between empty and non-empty, so it
            // is re-announced on every collection change.
            OnPropertyChanged("HasContextMenu");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void UpdateName()
        { }
    }
}
