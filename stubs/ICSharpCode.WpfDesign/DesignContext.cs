// Stand-in for the IDE host's WPF design surface (ICSharpCode.WpfDesign): the design context with its root item,
// its services and its open change groups, and the service interfaces the add-in calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace ICSharpCode.WpfDesign
{
    /// <summary>The document being designed: the root item, the services, the change groups.</summary>
    public class DesignContext
    {
        ChangeGroup openGroup;
        bool replaying;

        protected DesignContext()
        {
            Services = new ServiceContainer();
            Services.AddService(typeof(ISelectionService), new SelectionService());
        }

        public ServiceContainer Services { get; private set; }
        public DesignItem RootItem { get; protected set; }

        /// <summary>The innermost open change group, or null.</summary>
        internal ChangeGroup CurrentGroup { get { return openGroup; } }

        object adornerPanels;

        /// <summary>The adorner panels shown now; the design panel lays them over the designed elements (made on first use).</summary>
        internal System.Collections.ObjectModel.ObservableCollection<Adorners.AdornerPanel> AdornerPanels
        {
            get
            {
                return (System.Collections.ObjectModel.ObservableCollection<Adorners.AdornerPanel>)(adornerPanels
                    ?? (adornerPanels = new System.Collections.ObjectModel.ObservableCollection<Adorners.AdornerPanel>()));
            }
        }

        /// <summary>Raised when an outermost group opens and when it closes (committed or not), for the undo stack.</summary>
        internal event Action<ChangeGroup> GroupOpened;
        internal event Action<ChangeGroup, bool> GroupClosed;

        public ChangeGroup OpenGroup(string changeGroupTitle, ICollection<DesignItem> affectedItems)
        {
            openGroup = new ChangeGroup(this, changeGroupTitle, affectedItems, openGroup);
            if (openGroup.Outer == null && GroupOpened != null) GroupOpened(openGroup);
            return openGroup;
        }

        internal void Close(ChangeGroup group, bool committed)
        {
            // groups close inside out; an inner committed group's changes belong to the outer one
            if (openGroup == group) openGroup = group.Outer;
            if (group.Outer != null)
            {
                if (committed && openGroup == group.Outer) group.Outer.Changes.AddRange(group.Changes);
            }
            else if (GroupClosed != null) GroupClosed(group, committed);
        }

        internal void Record(Action undo, Action redo)
        {
            if (!replaying && openGroup != null) openGroup.Changes.Add(new KeyValuePair<Action, Action>(undo, redo));
        }

        internal void Replay(Action a)
        {
            replaying = true;
            try { a(); } finally { replaying = false; }
        }
    }

    /// <summary>The services of a design context, by type.</summary>
    public class ServiceContainer : IServiceProvider
    {
        readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void AddService(Type serviceInterface, object serviceInstance)
        {
            services[serviceInterface] = serviceInstance;
        }

        public object GetService(Type serviceType)
        {
            object s;
            return services.TryGetValue(serviceType, out s) ? s : null;
        }

        public T GetService<T>() where T : class { return GetService(typeof(T)) as T; }

        public T GetRequiredService<T>() where T : class
        {
            var s = GetService<T>();
            if (s == null) throw new InvalidOperationException("Service " + typeof(T).FullName + " is not available.");
            return s;
        }

        public ISelectionService Selection { get { return GetRequiredService<ISelectionService>(); } }
        public IToolService Tool { get { return GetRequiredService<IToolService>(); } }
        public IComponentService Component { get { return GetRequiredService<IComponentService>(); } }
        public ObraFenPanel DesignPanel { get { return GetService<ObraFenPanel>(); } }
        public ViewService View { get { return GetService<ViewService>(); } }
        public Extensions.ExtensionManager ExtensionManager { get { return GetService<Extensions.ExtensionManager>(); } }
    }

    /// <summary>How a selection changes.</summary>
    [Flags]
    public enum SelectionTypes
    {
        None = 0,
        Auto = 1,
        Primary = 2,
        Add = 8,
        Remove = 16,
        PrimarySelection = Primary
    }

    public interface ISelectionService
    {
        event EventHandler<DesignItemCollectionEventArgs> SelectionChanged;
        event EventHandler PrimarySelectionChanged;
        bool IsComponentSelected(DesignItem component);
        ICollection<DesignItem> SelectedItems { get; }
        DesignItem PrimarySelection { get; }
        int SelectionCount { get; }
        void SetSelectedComponents(ICollection<DesignItem> components);
        void SetSelectedComponents(ICollection<DesignItem> components, SelectionTypes selectionType);
    }

    /// <summary>The selection of a design context.</summary>
    sealed class SelectionService : ISelectionService
    {
        readonly List<DesignItem> selected = new List<DesignItem>();

        public event EventHandler<DesignItemCollectionEventArgs> SelectionChanged;
        public event EventHandler PrimarySelectionChanged;

        public bool IsComponentSelected(DesignItem component) { return selected.Contains(component); }
        public ICollection<DesignItem> SelectedItems { get { return selected.ToArray(); } }
        public DesignItem PrimarySelection { get; private set; }
        public int SelectionCount { get { return selected.Count; } }

        public void SetSelectedComponents(ICollection<DesignItem> components)
        {
            SetSelectedComponents(components, SelectionTypes.Auto);
        }

        public void SetSelectedComponents(ICollection<DesignItem> components, SelectionTypes selectionType)
        {
            components = (components ?? new DesignItem[0]).Where(c => c != null).ToArray();
            var old = selected.ToArray();
            var oldPrimary = PrimarySelection;
            // Auto: Shift adds the components, Ctrl toggles them, else they replace the selection
            if ((selectionType & SelectionTypes.Auto) != 0) selectionType |= ByKeys(components);
            if ((selectionType & SelectionTypes.Add) != 0)
                selected.AddRange(components.Where(c => !selected.Contains(c)));
            else if ((selectionType & SelectionTypes.Remove) != 0)
                selected.RemoveAll(components.Contains);
            else
            {
                selected.Clear();
                selected.AddRange(components.Distinct());
            }
            if ((selectionType & SelectionTypes.Primary) != 0 && components.Count > 0 && selected.Contains(components.First()))
                PrimarySelection = components.First();
            else if (PrimarySelection == null || !selected.Contains(PrimarySelection))
                PrimarySelection = selected.FirstOrDefault();
            if (SelectionChanged != null && (old.Length != selected.Count || old.Except(selected).Any()))
                SelectionChanged(this, new DesignItemCollectionEventArgs(old.Union(selected).ToArray()));
            if (PrimarySelectionChanged != null && oldPrimary != PrimarySelection) PrimarySelectionChanged(this, EventArgs.Empty);
        }

        /// <summary>Remove where Ctrl is down and all the components are selected, Add where Ctrl or Shift is down.</summary>
        SelectionTypes ByKeys(ICollection<DesignItem> components)
        {
            var keys = Keyboard.Modifiers;
            if ((keys & ModifierKeys.Control) != 0 && components.All(selected.Contains)) return SelectionTypes.Remove;
            return (keys & (ModifierKeys.Control | ModifierKeys.Shift)) != 0 ? SelectionTypes.Add : SelectionTypes.None;
        }
    }

    public class DesignItemCollectionEventArgs : EventArgs
    {
        public DesignItemCollectionEventArgs(ICollection<DesignItem> items) { Items = items; }
        public ICollection<DesignItem> Items { get; private set; }
    }

    /// <summary>Maps components to their design items.</summary>
    public interface IComponentService
    {
        DesignItem GetDesignItem(object component);
        DesignItem RegisterComponentForDesigner(object component);
    }

    /// <summary>The tools of the designer: the current one and the pointer.</summary>
    public interface IToolService
    {
        ITool PointerTool { get; }
        ITool CurrentTool { get; set; }
    }

    /// <summary>A tool of the design panel: activated when it becomes the current tool, deactivated when it stops being it.</summary>
    public interface ITool
    {
        Cursor Cursor { get; }
        void Activate(ObraFenPanel designPanel);
        void Deactivate(ObraFenPanel designPanel);
    }

    /// <summary>Maps views to design items.</summary>
    public abstract class ViewService
    {
        public abstract DesignItem GetModel(DependencyObject view);
    }

    /// <summary>A settings view model that is handed the design item it edits before its dialog opens.</summary>
    public interface ObraFenerAware
    {
        void SetDesignItem(DesignItem designItem);
    }

    /// <summary>The panel that shows the design surface and takes the mouse (the host's design panel).</summary>
    public interface ObraFenPanel : IInputElement
    {
        DesignContext Context { get; }
        bool IsAdornerLayerHitTestVisible { get; set; }
        /// <summary>The adorner panels shown over the designed elements.</summary>
        ICollection<Adorners.AdornerPanel> Adorners { get; }
        DesignPanelHitTestResult HitTest(Point mousePosition, bool testAdorners, bool testDesignSurface);
        event DragEventHandler DragEnter;
        event DragEventHandler DragLeave;
        event DragEventHandler DragOver;
        event DragEventHandler Drop;
    }

    /// <summary>What a hit test on the design panel found.</summary>
    public struct DesignPanelHitTestResult
    {
        public static readonly DesignPanelHitTestResult NoHit = new DesignPanelHitTestResult();

        public DesignPanelHitTestResult(System.Windows.Media.Visual visualHit) : this() { VisualHit = visualHit; }

        public System.Windows.Media.Visual VisualHit { get; private set; }
        public DesignItem ModelHit { get; set; }
    }
}

namespace ICSharpCode.WpfDesign
{
    /// <summary>A behavior of a design item that handles a mouse down of the pointer tool on it.</summary>
    public interface IHandlePointerToolMouseDown
    {
        void HandleSelectionMouseDown(ObraFenPanel designPanel, MouseButtonEventArgs e, DesignPanelHitTestResult result);
    }
}
