// The host example: does the IDE host's part for the designer add-in and no more. It starts the designer's
// services, shows its main window, loads the add-in's manifest, runs the add-in's start-up, opens the project of a
// folder (or has the add-in create one), runs one menu command of the manifest and closes.
//   FenviDorHost.exe <project folder> <menu command id, e.g. File/SaveProject or Build> [manifest]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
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
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: FenviDorHost <project folder> <menu command id> [manifest]");
                return 2;
            }
            string folder = Path.GetFullPath(args[0]);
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

            try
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
            catch (Exception e)
            {
                Console.Error.WriteLine("project of " + folder + " not opened: " + Describe(e));
            }

            int exitCode = 1;
            try
            {
                if (AddInHost.RunCommand(args[1]))
                {
                    Console.WriteLine("ran " + args[1]);
                    exitCode = 0;
                }
                else
                    Console.Error.WriteLine(args[1] + " can't run now");
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(args[1] + " failed: " + Describe(e));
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
            var window = new Window { Title = "FenviDor" };
            application.MainWindow = window;
            ((DefaultWorkbench)WorkbenchSingleton.Workbench).MainWindow = window;
            window.Show();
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
