// The host example: does the IDE host's part for the designer add-in and no more. It starts the designer's
// services, shows its main window, loads the add-in's manifest, runs the add-in's start-up, opens the project of a
// folder (or has the add-in create one; without a folder, the last closed project where the options ask for it),
// then runs one menu command of the manifest and closes, or, without a command id, shows the main menu and tool bar
// above the open views and the pads and runs the message loop until the main window closes.
//   FenviDorHost.exe [<project folder> [<menu command id, e.g. File/SaveProject or Build> [manifest]]]  ("-": none)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using ICSharpCode.Core;
using ICSharpCode.Core.Presentation;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;

namespace FenviDorHost
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length > 3)
            {
                Console.Error.WriteLine("usage: FenviDorHost [<project folder> [<menu command id> [manifest]]]");
                return 2;
            }
            string folder = args.Length > 0 && args[0] != "-" ? Path.GetFullPath(args[0]) : null;
            string commandId = args.Length > 1 && args[1] != "-" ? args[1] : null;
            string manifest = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FenviDor.addin");

            ServiceTable.Write(typeof(Torvoto.Core.AppService).Assembly, AppDomain.CurrentDomain.BaseDirectory);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<FenviDor.Options.ICultureOptions>(new HostCultureOptions());
            container.RegisterInstance<FenviDor.Workbench.IStatusBarService>(new HostStatusBarService());
            container.RegisterInstance<FenviDor.Services.IAnalyticsMonitor>(new HostAnalyticsMonitor());
            try
            {
                RegisterProductInformation(container);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("product information not registered: " + Describe(e));
            }
            try
            {
                ShowMainWindow();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("no main window: " + Describe(e));
            }
            AddInHost.StepFailed += (id, e) => Console.Error.WriteLine("start-up step " + id + " failed: " + Describe(e));
            var addIn = AddInHost.Load(manifest);
            var failed = AddInHost.Start();
            Console.WriteLine("add-in " + addIn.Name + " started" + (failed.Count == 0 ? "" : ", without " + string.Join(", ", failed)));
            bool interactive = commandId == null && ((DefaultWorkbench)WorkbenchSingleton.Workbench).HasMainWindow;
            if (interactive)
            {
                try
                {
                    ShowMenus();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("no main menu: " + Describe(e));
                }
            }

            try
            {
                if (folder == null)
                    OpenLastClosedProject();
                else
                {
                    var project = Directory.Exists(folder)
                        ? AddInHost.ProjectExtensions.SelectMany(x => Directory.GetFiles(folder, "*" + x)).FirstOrDefault()
                        : null;
                    if (project != null)
                    {
                        AddInHost.OpenProject(project);
                        Console.WriteLine("opened " + project);
                    }
                    else
                    {
                        // A new project is made by the add-in's own command (its wizard asks where).
                        Directory.CreateDirectory(folder);
                        AddInHost.RunCommand("File/CreateProject");
                        Console.WriteLine("created a project in " + folder);
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("project of " + (folder ?? "the last session") + " not opened: " + Describe(e));
            }

            if (interactive)
            {
                // Until the main window closes, through the host's close step (its closing runs the add-in's closing
                // handlers, and once closed the workbench unloads).
                RunMessageLoop();
                Console.WriteLine("closed");
                return 0;
            }

            int exitCode = 1;
            try
            {
                if (commandId == null)
                    Console.Error.WriteLine("no command id, and no main window to run");
                else if (AddInHost.RunCommand(commandId))
                {
                    Console.WriteLine("ran " + commandId);
                    exitCode = 0;
                }
                else
                    Console.Error.WriteLine(commandId + " can't run now");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(commandId + " failed: " + Describe(e));
            }

            try
            {
                // The host's close step: the add-in's closing handlers (its save prompt), then the workbench's unload.
                Console.WriteLine(AddInHost.Close() ? "closed" : "closing cancelled");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("close failed: " + Describe(e));
            }
            return exitCode;
        }

        /// <summary>The host program's Application and main window, before the add-in starts (its start reaches
        /// Application.Current's dispatcher and resources and the main window). Apart, as they are WPF.</summary>
        static void ShowMainWindow()
        {
            var application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            // The menu and tool bar go on top (ShowMenus); the workbench shows the open views below them.
            var window = new Window { Title = "FenviDor", Content = new DockPanel() };
            application.MainWindow = window;
            ((DefaultWorkbench)WorkbenchSingleton.Workbench).MainWindow = window;
            window.Show();
        }

        /// <summary>The manifest's main menu (a menu of each path under /Host/MainMenu, its sub-paths as sub-menus) and
        /// tool bar (/Host/MainMenu/ToolBar), above the views in the main window.</summary>
        static void ShowMenus()
        {
            var window = Application.Current.MainWindow;
            var dock = (DockPanel)window.Content;
            var menu = new Menu();
            foreach (var item in SubMenus(window, AddInHost.MainMenuPath))
                if ((string)item.Header != "ToolBar")
                    menu.Items.Add(item);
            var toolBar = new ToolBar();
            foreach (object child in MenuService.CreateMenuItems(window, null, AddInHost.MainMenuPath + "/ToolBar", null, true))
                toolBar.Items.Add(child);
            DockPanel.SetDock(menu, Dock.Top);
            DockPanel.SetDock(toolBar, Dock.Top);
            dock.Children.Insert(0, menu);
            dock.Children.Insert(1, toolBar);
        }

        /// <summary>A menu of each path right under the path: its items, then its own sub-paths; on opening, its
        /// builders' items are made anew and its items show their state, as the host's menus do.</summary>
        static System.Collections.Generic.IEnumerable<MenuItem> SubMenus(UIElement window, string path)
        {
            foreach (var sub in AddInTree.Paths.Where(p => p.StartsWith(path + "/") && p.IndexOf('/', path.Length + 1) < 0).OrderBy(p => p))
            {
                var item = new MenuItem { Header = sub.Substring(path.Length + 1) };
                var entries = MenuService.CreateMenuItems(window, null, sub);
                foreach (var child in SubMenus(window, sub))
                    entries.Add(child);
                MenuService.SetMenuItems(item, entries);
                yield return item;
            }
        }

        /// <summary>The application's message loop, until the main window has closed.</summary>
        static void RunMessageLoop()
        {
            var application = Application.Current;
            application.MainWindow.Closed += (s, e) => application.Shutdown();
            application.Run();
        }

        /// <summary>Without a project folder: the last closed project, where the General option AutoLoadLastProject
        /// asks for it and the last load of it did not fail, through the add-in's project loader as any project file
        /// (so it waits while auto-recovery is pending).</summary>
        static void OpenLastClosedProject()
        {
            if (Torvoto.Infrastructure.IoC.Resolve<FenviDor.Hmi.Options.IProjectOptions>().AutoLoadLastProject
                && FenviDor.Project.FsProjectService.CanLoadLastClosedProject())
            {
                FenviDor.Project.FsProjectService.LoadLastClosedProject(AddInHost.OpenProject);
                Console.WriteLine("handed the last closed project to the project loader");
            }
        }

        /// <summary>What the host program hands the add-in. Apart, as its type names WPF, which a run without it lacks.</summary>
        static void RegisterProductInformation(IUnityContainer container)
        {
            container.RegisterInstance<FenviDor.IProductInformation>(new HostProductInformation());
        }

        /// <summary>The error behind the wrappers; says so where it is WPF that could not be loaded.</summary>
        static string Describe(Exception e)
        {
            while ((e is TargetInvocationException || e is TypeInitializationException) && e.InnerException != null)
                e = e.InnerException;
            for (var inner = e; inner != null; inner = inner.InnerException)
            {
                var missing = (inner as FileNotFoundException)?.FileName ?? (inner as TypeLoadException)?.TypeName ?? "";
                if (new[] { "PresentationFramework", "PresentationCore", "WindowsBase", "System.Windows" }.Any(missing.StartsWith))
                    return "needs WPF (" + missing + ")";
            }
            return e.GetType().Name + ": " + e.Message;
        }
    }
}
