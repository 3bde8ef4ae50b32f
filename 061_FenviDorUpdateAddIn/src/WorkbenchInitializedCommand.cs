/*
 * Runs when the workbench is initialized: adds this assembly to Caliburn.Micro's view lookup,
 * registers the update services as container singletons, and waits for the main window to load
 * before starting update checks.
 */
#region

using System.Windows;
using Caliburn.Micro;
using ICSharpCode.Core;
using FenviDor.Options;
using FenviDor.Services.Fs;
using FenviDor.Update.AddIn.NewVersion;
using FenviDor.Update.AddIn.Update;
using Unity; using Unity.Lifetime;

#endregion

namespace FenviDor.Update.AddIn
{
    public class WorkbenchInitializedCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Lets Caliburn.Micro find the views for this add-in's view models, such as
            // UpdateInformationView.
            AssemblySource.Instance.Add(typeof (WorkbenchInitializedCommand).Assembly);
            Torvoto.Infrastructure.IoC.Resolve<IUnityContainer>()
               .RegisterType<IAutoUpdateService, AutoUpdateService>(new ContainerControlledLifetimeManager())
               // One checker: the container keeps it, and with it the timer of its periodic check.
               .RegisterType<NewVersionChecker>(new ContainerControlledLifetimeManager());
            FenviDor.Services.Fs.Workbench.MainWindow.Loaded += MainWindowOnLoaded;
        }

        private void MainWindowOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Unsubscribes first, so the checks start only on the first Loaded event.
            FenviDor.Services.Fs.Workbench.MainWindow.Loaded -= MainWindowOnLoaded;
            IAutoUpdateService autoUpdateServiceService = Torvoto.Infrastructure.IoC.Resolve<IAutoUpdateService>();
            // The automatic check runs only when EnableAutoUpdate is on; the new-version checker
            // starts either way.
            if (Torvoto.Infrastructure.IoC.Resolve<IAutoUpdateOption>().EnableAutoUpdate)
            {
                autoUpdateServiceService.CheckForUpdate();
            }
            Torvoto.Infrastructure.IoC.Resolve<NewVersionChecker>().StartChecking();
        }
    }
}
