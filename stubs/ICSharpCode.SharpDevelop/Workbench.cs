// Stand-in for the IDE host program's workbench (ICSharpCode.SharpDevelop.Gui): the main window with
// its open documents (view contents) and pads (docked as tabs beside them). The host itself is not rebuilt: this keeps what the
// add-in opens, activates and closes, and tells it through the same events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using AvalonDock;
using ICSharpCode.Core;

namespace ICSharpCode.SharpDevelop.Gui
{
    public interface IWorkbench
    {
        string Title { get; set; }

        IViewContent ActiveViewContent { get; }

        ICollection<IViewContent> ViewContentCollection { get; }

        IList<PadDescriptor> PadContentCollection { get; }

        IWorkbenchLayout WorkbenchLayout { get; }

        void ShowView(IViewContent content);

        /// <summary>Opens the view; it becomes the active one only when switchToOpenedView is set.</summary>
        void ShowView(IViewContent content, bool switchToOpenedView);

        void CloseView(IViewContent content);

        PadDescriptor GetPad(Type type);

        /// <summary>The tabs of the open views.</summary>
        IList<IWorkbenchWindow> WorkbenchWindowCollection { get; }

        /// <summary>Closes every view but the active one.</summary>
        void CloseUnActivatedViews();

        event EventHandler ActiveViewContentChanged;

        /// <summary>Raised when the UI thread has nothing else to do.</summary>
        event EventHandler WorkBenchThreadIdle;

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

    /// <summary>The tab of one open view.</summary>
    public interface IWorkbenchWindow
    {
        IViewContent ActiveViewContent { get; }

        void SelectWindow();

        /// <summary>Closes the tab; false when it stays open.</summary>
        bool CloseWindow(bool force);

        bool CloseWindow(bool force, bool discardChanges);
    }

    /// <summary>The workbench's members that name WPF types. They stay off IWorkbench, so that the
    /// stand-in workbench also loads where WPF does not run (the tests under Mono).</summary>
    public static class WorkbenchExtensions
    {
        extension(IWorkbench workbench)
        {
            public Window MainWindow
            {
                get { return (workbench as DefaultWorkbench)?.MainWindow; }
            }
        }

        public static void SetLoginBarTrayVisibility(this IWorkbench workbench, Visibility visibility)
        {
            (workbench as DefaultWorkbench)?.SetLoginBarTrayVisibility(visibility);
        }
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
        /// <summary>The host's workbench; the stand-in's own until the host sets another.</summary>
        public static IWorkbench Workbench { get; set; } = new DefaultWorkbench();

        public static Window MainWindow
        {
            get { return Workbench == null ? null : Workbench.MainWindow; }
        }

        public static event EventHandler WorkbenchUnloaded;

        /// <summary>Called by the host when the workbench goes away: tells the add-ins, then saves the settings
        /// (what they stored on the way out among them).</summary>
        public static void OnWorkbenchUnloaded()
        {
            WorkbenchUnloaded?.Invoke(null, EventArgs.Empty);
            Workbench = null;
            PropertyService.Save();
        }
    }

    /// <summary>The workbench of the stand-in host: keeps the open views and pads; the last shown view
    /// is the active one. With a main window it shows the open views there as tabs, the active one selected, and
    /// gives the active view's initially focused control the keyboard focus.</summary>
    public class DefaultWorkbench : IWorkbench, IWorkbenchLayout
    {
        readonly List<IViewContent> views = new List<IViewContent>();
        IViewContent active;
        object mainWindow; // not typed Window, so the workbench also loads where WPF does not run
        object viewTabs; // the TabControl of the open views in the main window, kept as object for the same reason
        object padTabs; // the TabControl of the shown pads beside them, the same

        /// <summary>The host's main window; the host sets it when it shows one. Its closing is the host's close
        /// step (a closing handler that cancels keeps it open), and once closed the workbench unloads.</summary>
        public Window MainWindow
        {
            get { return (Window)mainWindow; }
            set
            {
                mainWindow = value;
                if (value == null) return;
                value.Closing += (s, e) => e.Cancel = !AddInHost.RunClosingHandlers();
                value.Closed += (s, e) => WorkbenchSingleton.OnWorkbenchUnloaded();
                ShowViewsIn(value);
            }
        }

        /// <summary>The tabs of the open views, and beside them on the left the tabs of the shown pads (each docks
        /// its pad's control): the window's content, or the last child of its panel (where the host puts its menu and
        /// tool bar above them).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowViewsIn(Window window)
        {
            var tabs = new TabControl();
            tabs.SelectionChanged += (s, e) =>
            {
                var tab = tabs.SelectedItem as TabItem;
                if (e.Source == tabs && tab != null)
                    ActiveViewContent = (IViewContent)tab.Tag;
            };
            viewTabs = tabs;
            var pads = new TabControl { TabStripPlacement = Dock.Bottom };
            padTabs = pads;
            var splitter = new GridSplitter { Width = 4, HorizontalAlignment = HorizontalAlignment.Stretch };
            var layout = new Grid();
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(280) });
            layout.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            layout.ColumnDefinitions.Add(new ColumnDefinition());
            Grid.SetColumn(splitter, 1);
            Grid.SetColumn(tabs, 2);
            layout.Children.Add(pads);
            layout.Children.Add(splitter);
            layout.Children.Add(tabs);
            var panel = window.Content as Panel;
            if (panel != null)
                panel.Children.Add(layout);
            else
                window.Content = layout;
            foreach (var view in views)
                AddTab(view);
            SelectTab(active);
            foreach (var pad in PadContentCollection.Where(p => p.IsVisible))
                ShowPadTab(pad, false);
        }

        /// <summary>Docks the pad's control in its tab (made on first show), brought to front where asked; on the
        /// main window's thread, where a pad is shown from another (a build's error list).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowPadTab(PadDescriptor pad, bool select)
        {
            var tabs = (TabControl)padTabs;
            if (!tabs.Dispatcher.CheckAccess())
            {
                tabs.Dispatcher.BeginInvoke(new Action(() => ShowPadTab(pad, select)));
                return;
            }
            var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == pad);
            if (tab == null)
                tabs.Items.Add(tab = new TabItem { Header = StringParser.Parse(pad.Title), Content = pad.PadContent?.Control, Tag = pad });
            if (select)
                tabs.SelectedItem = tab;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void HidePadTab(PadDescriptor pad)
        {
            var tabs = (TabControl)padTabs;
            if (!tabs.Dispatcher.CheckAccess())
            {
                tabs.Dispatcher.BeginInvoke(new Action(() => HidePadTab(pad)));
                return;
            }
            var tab = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == pad);
            if (tab != null)
            {
                tab.Content = null;
                tabs.Items.Remove(tab);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void AddTab(IViewContent content)
        {
            var tab = new TabItem { Header = content.TitleName, Content = content.Control, Tag = content };
            ((TabControl)viewTabs).Items.Add(tab);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveTab(IViewContent content)
        {
            var items = ((TabControl)viewTabs).Items;
            var tab = items.OfType<TabItem>().FirstOrDefault(t => t.Tag == content);
            if (tab != null)
            {
                tab.Content = null;
                items.Remove(tab);
            }
        }

        /// <summary>Selects the view's tab and, once it is laid out, focuses the view's initially focused control
        /// (the design surface's panel, where the edit commands route from).</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void SelectTab(IViewContent content)
        {
            var tabs = (TabControl)viewTabs;
            tabs.SelectedItem = tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == content);
            var focused = (content as AbstractViewContent)?.InitiallyFocusedControl as IInputElement;
            if (focused != null)
                tabs.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() =>
                {
                    if (active == content)
                        focused.Focus();
                }));
        }

        public bool HasMainWindow
        {
            get { return mainWindow != null; }
        }

        /// <summary>Closes the main window; false when it stays open.</summary>
        public bool CloseMainWindow()
        {
            MainWindow.Close();
            return WorkbenchSingleton.Workbench != this;
        }

        public string Title { get; set; }

        public IViewContent ActiveViewContent
        {
            get { return active; }
            set
            {
                if (active == value) return;
                active = value;
                if (viewTabs != null)
                    SelectTab(value);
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

        public IList<IWorkbenchWindow> WorkbenchWindowCollection
        {
            get { return views.Select(v => v.WorkbenchWindow).Where(w => w != null).ToList(); }
        }

        object loginBarTrayVisibility; // a Visibility, kept as object for the same reason as the main window

        public Visibility LoginBarTrayVisibility
        {
            get { return loginBarTrayVisibility == null ? Visibility.Visible : (Visibility)loginBarTrayVisibility; }
        }

        public void ShowView(IViewContent content)
        {
            ShowView(content, true);
        }

        public void ShowView(IViewContent content, bool switchToOpenedView)
        {
            if (!views.Contains(content))
            {
                Load(content as AbstractViewContent);
                views.Add(content);
                content.WorkbenchWindow = new Tab(this, content);
                if (viewTabs != null)
                    AddTab(content);
                ViewOpened?.Invoke(this, new ViewContentEventArgs(content));
            }
            if (switchToOpenedView)
                ActiveViewContent = content;
        }

        /// <summary>As the host loads a view when it is shown: its file's content, from disk where it is saved (a view
        /// that fails to load is not shown).</summary>
        static void Load(AbstractViewContent content)
        {
            var file = content?.PrimaryFile;
            if (file == null) return;
            using (Stream stream = File.Exists(file.FileName) ? File.OpenRead(file.FileName) : new MemoryStream())
                content.Load(file, stream);
        }

        public void CloseView(IViewContent content)
        {
            if (!views.Remove(content)) return;
            if (viewTabs != null)
                RemoveTab(content);
            if (active == content)
                ActiveViewContent = views.LastOrDefault();
            ViewClosed?.Invoke(this, new ViewContentEventArgs(content));
            content.WorkbenchWindow = null;
            foreach (var file in content.Files)
                file.UnregisterView(content);
            content.Dispose();
        }

        public void CloseUnActivatedViews()
        {
            foreach (var view in views.Where(v => v != active).ToList())
                CloseView(view);
        }

        public void SetLoginBarTrayVisibility(Visibility visibility)
        {
            loginBarTrayVisibility = visibility;
        }

        /// <summary>Called by the host's message loop when it is idle.</summary>
        public void OnIdle()
        {
            WorkBenchThreadIdle?.Invoke(this, EventArgs.Empty);
        }

        sealed class Tab : IWorkbenchWindow
        {
            readonly DefaultWorkbench workbench;

            public Tab(DefaultWorkbench workbench, IViewContent content)
            {
                this.workbench = workbench;
                ActiveViewContent = content;
            }

            public IViewContent ActiveViewContent { get; }

            public void SelectWindow()
            {
                workbench.ActiveViewContent = ActiveViewContent;
            }

            /// <summary>Without force a view with unsaved changes asks whether to save them: saved (through the
            /// view's own save command where it has one), dropped, or the view stays open.</summary>
            public bool CloseWindow(bool force)
            {
                return CloseWindow(force, false);
            }

            public bool CloseWindow(bool force, bool discardChanges)
            {
                var view = ActiveViewContent;
                if (!force && view.IsDirty)
                {
                    int answer = MessageService.ShowCustomDialog(null, "Save the changes of " + view.TitleName + "?",
                        new[] { "Save", "Don't save", "Cancel" });
                    if (answer == 0)
                    {
                        var custom = view as ICustomizedCommands;
                        if (custom != null && !custom.SaveCommand())
                            return false;
                        if (custom == null)
                            foreach (var file in view.Files.Where(f => f.IsDirty).ToList())
                                Commands.SaveFile.Save(file);
                    }
                    else if (answer != 1)
                        return false;
                }
                workbench.CloseView(view);
                return true;
            }
        }

        public PadDescriptor GetPad(Type type)
        {
            return PadContentCollection.FirstOrDefault(p => p.Class == type.FullName || p.Class == type.Name);
        }

        /// <summary>Shows the pad: in the main window, its control docked in its tab.</summary>
        public void ShowPad(PadDescriptor content)
        {
            ShowPad(content, false);
        }

        void ShowPad(PadDescriptor content, bool select)
        {
            if (!PadContentCollection.Contains(content))
                PadContentCollection.Add(content);
            content.IsVisible = true;
            if (padTabs != null)
                ShowPadTab(content, select);
        }

        /// <summary>Shows the pad and brings its tab to front.</summary>
        public void ActivatePad(PadDescriptor content)
        {
            ShowPad(content, true);
        }

        public void HidePad(PadDescriptor content)
        {
            content.IsVisible = false;
            if (padTabs != null)
                HidePadTab(content);
        }

        /// <summary>Hidden, or docked when shown (the stand-in does not float pads).</summary>
        public DockableContentState GetState(PadDescriptor content)
        {
            return PadContentCollection.Contains(content) && content.IsVisible
                ? DockableContentState.Docked
                : DockableContentState.Hidden;
        }

        public event EventHandler ActiveViewContentChanged;

        public event EventHandler WorkBenchThreadIdle;

        public event EventHandler<ViewContentEventArgs> ViewOpened;

        public event EventHandler<ViewContentEventArgs> ViewClosed;
    }
}
