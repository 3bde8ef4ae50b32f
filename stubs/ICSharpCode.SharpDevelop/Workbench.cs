// Stand-in for the IDE host program's workbench (ICSharpCode.SharpDevelop.Gui): the main window with
// its open documents (view contents) and pads. The host itself is not rebuilt: this keeps what the
// add-in opens, activates and closes, and tells it through the same events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AvalonDock;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IWorkbench
    {
        Window MainWindow { get; }

        string Title { get; set; }

        IViewContent ActiveViewContent { get; }

        ICollection<IViewContent> ViewContentCollection { get; }

        IList<PadDescriptor> PadContentCollection { get; }

        IWorkbenchLayout WorkbenchLayout { get; }

        void ShowView(IViewContent content);

        void CloseView(IViewContent content);

        PadDescriptor GetPad(Type type);

        event EventHandler ActiveViewContentChanged;

        event EventHandler<ViewContentEventArgs> ViewOpened;

        event EventHandler<ViewContentEventArgs> ViewClosed;
    }

    public interface IWorkbenchLayout
    {
        void ShowPad(PadDescriptor content);

        void ActivatePad(PadDescriptor content);

        void HidePad(PadDescriptor content);

        DockableContentState GetState(PadDescriptor content);
    }

    public class ViewContentEventArgs : EventArgs
    {
        public ViewContentEventArgs(IViewContent content)
        {
            Content = content;
        }

        public IViewContent Content { get; }
    }

    public static class WorkbenchSingleton
    {
        public static IWorkbench Workbench { get; set; }

        public static Window MainWindow
        {
            get { return Workbench == null ? null : Workbench.MainWindow; }
        }

        public static event EventHandler WorkbenchUnloaded;

        /// <summary>Called by the host when the workbench goes away.</summary>
        public static void OnWorkbenchUnloaded()
        {
            WorkbenchUnloaded?.Invoke(null, EventArgs.Empty);
            Workbench = null;
        }
    }

    /// <summary>The workbench of the stand-in host: keeps the open views and pads; the last shown view
    /// is the active one.</summary>
    public class DefaultWorkbench : IWorkbench, IWorkbenchLayout
    {
        readonly List<IViewContent> views = new List<IViewContent>();
        IViewContent active;

        public DefaultWorkbench(Window mainWindow = null)
        {
            MainWindow = mainWindow;
        }

        public Window MainWindow { get; }

        public string Title { get; set; }

        public IViewContent ActiveViewContent
        {
            get { return active; }
            set
            {
                if (active == value) return;
                active = value;
                ActiveViewContentChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public ICollection<IViewContent> ViewContentCollection
        {
            get { return views.AsReadOnly(); }
        }

        public IList<PadDescriptor> PadContentCollection { get; } = new List<PadDescriptor>();

        public IWorkbenchLayout WorkbenchLayout
        {
            get { return this; }
        }

        public void ShowView(IViewContent content)
        {
            if (!views.Contains(content))
            {
                views.Add(content);
                ViewOpened?.Invoke(this, new ViewContentEventArgs(content));
            }
            ActiveViewContent = content;
        }

        public void CloseView(IViewContent content)
        {
            if (!views.Remove(content)) return;
            if (active == content)
                ActiveViewContent = views.LastOrDefault();
            ViewClosed?.Invoke(this, new ViewContentEventArgs(content));
            content.Dispose();
        }

        public PadDescriptor GetPad(Type type)
        {
            return PadContentCollection.FirstOrDefault(p => p.Class == type.FullName || p.Class == type.Name);
        }

        public void ShowPad(PadDescriptor content)
        {
            if (!PadContentCollection.Contains(content))
                PadContentCollection.Add(content);
            content.IsVisible = true;
        }

        public void ActivatePad(PadDescriptor content)
        {
            ShowPad(content);
        }

        public void HidePad(PadDescriptor content)
        {
            content.IsVisible = false;
        }

        /// <summary>Hidden, or docked when shown (the stand-in does not float pads).</summary>
        public DockableContentState GetState(PadDescriptor content)
        {
            return PadContentCollection.Contains(content) && content.IsVisible
                ? DockableContentState.Docked
                : DockableContentState.Hidden;
        }

        public event EventHandler ActiveViewContentChanged;

        public event EventHandler<ViewContentEventArgs> ViewOpened;

        public event EventHandler<ViewContentEventArgs> ViewClosed;
    }
}
