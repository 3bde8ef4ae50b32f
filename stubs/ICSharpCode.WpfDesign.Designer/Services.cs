// Stand-in for the IDE host's WPF designer (ICSharpCode.WpfDesign.Designer.Services): the undo stack that the
// change groups of a design context end in, the click-or-drag mouse gesture of the pointer tool, and the move of
// the selection that a drag of one item starts (MoveLogic).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ICSharpCode.WpfDesign.Designer.Services
{
    /// <summary>What an undo step says of itself.</summary>
    public interface IUndoAction
    {
        string Title { get; }
        ICollection<DesignItem> AffectedElements { get; }
    }

    /// <summary>One undo step: done, undone, and maybe merged with the step before.</summary>
    public interface ITransactionItem : IUndoAction
    {
        void Do();
        void Undo();
        bool MergeWith(ITransactionItem other);
    }

    public class TransactionItemEventArgs : EventArgs
    {
        public TransactionItemEventArgs(ITransactionItem item) { Item = item; }
        public ITransactionItem Item { get; private set; }
    }

    /// <summary>The undo and redo stacks of a design context: its committed change groups and the steps executed here.</summary>
    public class UndoService
    {
        readonly Stack<ITransactionItem> undoStack = new Stack<ITransactionItem>();
        readonly Stack<ITransactionItem> redoStack = new Stack<ITransactionItem>();
        readonly Dictionary<ChangeGroup, GroupItem> open = new Dictionary<ChangeGroup, GroupItem>();
        readonly DesignContext context;

        internal UndoService(DesignContext context)
        {
            this.context = context;
            context.GroupOpened += g =>
            {
                var item = new GroupItem(g);
                open[g] = item;
                if (TransactionStarted != null) TransactionStarted(this, new TransactionItemEventArgs(item));
            };
            context.GroupClosed += (g, committed) =>
            {
                GroupItem item;
                if (!open.TryGetValue(g, out item)) return;
                open.Remove(g);
                if (committed)
                {
                    Push(item);
                    if (TransactionCommited != null) TransactionCommited(this, new TransactionItemEventArgs(item));
                }
                else if (TransactionAborted != null) TransactionAborted(this, new TransactionItemEventArgs(item));
            };
        }

        public event EventHandler<TransactionItemEventArgs> TransactionStarted;
        public event EventHandler<TransactionItemEventArgs> TransactionCommited;
        public event EventHandler<TransactionItemEventArgs> TransactionAborted;

        public bool CanUndo { get { return undoStack.Count > 0; } }
        public bool CanRedo { get { return redoStack.Count > 0; } }

        /// <summary>
        /// Does the step; inside an open change group it becomes part of that group's undo step, else it is an
        /// undo step of its own, announced as a transaction started and committed.
        /// </summary>
        public void Execute(ITransactionItem item)
        {
            item.Do();
            if (context.CurrentGroup != null)
            {
                context.Record(item.Undo, item.Do);
                return;
            }
            if (TransactionStarted != null) TransactionStarted(this, new TransactionItemEventArgs(item));
            Push(item);
            if (TransactionCommited != null) TransactionCommited(this, new TransactionItemEventArgs(item));
        }

        void Push(ITransactionItem item)
        {
            if (!(undoStack.Count > 0 && undoStack.Peek().MergeWith(item))) undoStack.Push(item);
            redoStack.Clear();
        }

        public void Undo()
        {
            if (!CanUndo) throw new InvalidOperationException("Nothing to undo.");
            var item = undoStack.Pop();
            item.Undo();
            redoStack.Push(item);
        }

        public void Redo()
        {
            if (!CanRedo) throw new InvalidOperationException("Nothing to redo.");
            var item = redoStack.Pop();
            item.Do();
            undoStack.Push(item);
        }

        /// <summary>A committed change group as an undo step.</summary>
        sealed class GroupItem : ITransactionItem
        {
            readonly ChangeGroup group;
            public GroupItem(ChangeGroup group) { this.group = group; }
            public string Title { get { return group.Title; } }
            public ICollection<DesignItem> AffectedElements { get { return group.AffectedItems; } }
            public void Do() { group.Redo(); }
            public void Undo() { group.Undo(); }
            public bool MergeWith(ITransactionItem other) { return false; }
        }
    }

    /// <summary>A mouse gesture on the design panel that is a click, or a drag once the mouse has moved far enough.</summary>
    public abstract class ClickOrDragMouseGesture
    {
        protected ObraFenPanel designPanel;
        protected ServiceContainer services;
        protected IInputElement positionRelativeTo;
        protected Point startPoint;
        protected bool hasDragStarted;

        /// <summary>Starts the gesture on a mouse down: follows the mouse until it is released.</summary>
        public void Start(ObraFenPanel designPanel, MouseButtonEventArgs e)
        {
            this.designPanel = designPanel;
            services = designPanel.Context.Services;
            if (positionRelativeTo == null) positionRelativeTo = designPanel;
            startPoint = e.GetPosition(positionRelativeTo);
            designPanel.MouseMove += OnMouseMove;
            designPanel.MouseLeftButtonUp += OnMouseUp;
            designPanel.LostMouseCapture += OnLostMouseCapture;
            designPanel.CaptureMouse();
            OnStarted(e);
        }

        protected virtual void OnStarted(MouseButtonEventArgs e) { }

        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (hasDragStarted) return;
            var v = e.GetPosition(positionRelativeTo) - startPoint;
            if (Math.Abs(v.X) >= SystemParameters.MinimumHorizontalDragDistance || Math.Abs(v.Y) >= SystemParameters.MinimumVerticalDragDistance)
            {
                hasDragStarted = true;
                OnDragStarted(e);
            }
        }

        protected virtual void OnDragStarted(MouseEventArgs e) { }

        protected virtual void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            Stop();
        }

        void OnLostMouseCapture(object sender, MouseEventArgs e) { Stop(); }

        protected void Stop()
        {
            if (designPanel == null) return;
            var panel = designPanel;
            designPanel = null;
            panel.MouseMove -= OnMouseMove;
            panel.MouseLeftButtonUp -= OnMouseUp;
            panel.LostMouseCapture -= OnLostMouseCapture;
            panel.ReleaseMouseCapture();
            OnStopped();
        }

        protected virtual void OnStopped() { }
    }
}

namespace ICSharpCode.WpfDesign.Designer.Services
{
    /// <summary>
    /// The tools of a design context: the pointer, and the current one, which is active on the design panel (the
    /// one before it is deactivated first).
    /// </summary>
    sealed class ToolService : IToolService
    {
        readonly DesignContext context;
        ITool pointerTool, currentTool;

        public ToolService(DesignContext context)
        {
            this.context = context;
        }

        /// <summary>The pointer, made on first use (a tool names WPF's Cursor, which a context without a surface never needs).</summary>
        public ITool PointerTool { get { return pointerTool ?? (pointerTool = new Pointer()); } }

        public ITool CurrentTool
        {
            get { return currentTool ?? PointerTool; }
            set
            {
                var panel = context.Services.DesignPanel;
                if (panel != null) CurrentTool.Deactivate(panel);
                currentTool = value;
                if (panel != null) Activate(panel);
            }
        }

        /// <summary>Activates the current tool on the panel, with its cursor.</summary>
        internal void Activate(ObraFenPanel panel)
        {
            var tool = CurrentTool;
            var element = panel as FrameworkElement;
            if (element != null) element.Cursor = tool.Cursor;
            tool.Activate(panel);
        }

        /// <summary>
        /// The tool that selects and moves items: a mouse down on the panel goes to the behavior of the item hit
        /// (IHandlePointerToolMouseDown), or of its nearest container that has one.
        /// </summary>
        sealed class Pointer : ITool
        {
            public Cursor Cursor { get { return Cursors.Arrow; } }

            public void Activate(ObraFenPanel designPanel)
            {
                designPanel.MouseLeftButtonDown += OnMouseDown;
                designPanel.MouseRightButtonDown += OnMouseDown;
            }

            public void Deactivate(ObraFenPanel designPanel)
            {
                designPanel.MouseLeftButtonDown -= OnMouseDown;
                designPanel.MouseRightButtonDown -= OnMouseDown;
            }

            static void OnMouseDown(object sender, MouseButtonEventArgs e)
            {
                var panel = (ObraFenPanel)sender;
                var result = panel.HitTest(e.GetPosition(panel), false, true);
                for (var item = result.ModelHit; item != null; item = item.Parent)
                {
                    var behavior = item.GetBehavior<IHandlePointerToolMouseDown>();
                    if (behavior == null) continue;
                    result.ModelHit = item;
                    behavior.HandleSelectionMouseDown(panel, e, result);
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Moves the selection (or the clicked item, when it is not selected) with the mouse: Start at
    /// a point, Move to the next points, then Stop (commit) or Cancel (put the items back).
    /// </summary>
    public class MoveLogic
    {
        PlacementOperation operation;
        Point startPoint;

        public MoveLogic(DesignItem clickedOn)
        {
            if (clickedOn == null) throw new ArgumentNullException("clickedOn");
            ClickedOn = clickedOn;
        }

        public DesignItem ClickedOn { get; private set; }
        public PlacementOperation Operation { get { return operation; } }

        public void Start(Point p)
        {
            startPoint = p;
            var selection = ClickedOn.Services.Selection;
            ICollection<DesignItem> items = selection != null && selection.IsComponentSelected(ClickedOn)
                ? selection.SelectedItems.ToList()
                : new List<DesignItem> { ClickedOn };
            operation = PlacementOperation.Start(items, PlacementType.Move);
        }

        public void Move(Point p)
        {
            if (operation == null) return;
            Vector offset = p - startPoint;
            foreach (PlacementInformation info in operation.PlacedItems)
            {
                var bounds = info.OriginalBounds;
                bounds.Offset(offset);
                info.Bounds = bounds;
            }
            // the container may still change the bounds (snap to the grid or to snap lines)
            operation.CurrentContainerBehavior.BeforeSetPosition(operation);
            foreach (PlacementInformation info in operation.PlacedItems)
                operation.CurrentContainerBehavior.SetPosition(info);
        }

        public void Stop()
        {
            if (operation == null) return;
            operation.Commit();
            operation = null;
        }

        public void Cancel()
        {
            if (operation == null) return;
            operation.Abort();
            operation = null;
        }
    }
}
