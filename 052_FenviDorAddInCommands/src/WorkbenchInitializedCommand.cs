/*
 * Runs once the workbench starts: registers services in the Unity container, runs every
 * IInitializationTask, merges the custom styles and sets default fonts. It then initializes the
 * undo/redo and language services, sets the main window's font and icon, removes UI Automation
 * handlers and finally runs every IWorkbenchInitializedTask. The order matters because the tasks
 * and later steps resolve services registered in the first step.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using Unity;
using Torvoto.Infrastructure;
using FenviDor.AddIn.Implementation.Build;
using FenviDor.Build;
using FenviDor.Main.Workbench;
using FenviDor.Pads.ErrorList;
using FenviDor.Pads.Output;
using FenviDor.Progress;
using FenviDor.Project;
using FenviDor.UndoRedo;
using FenviDor.View;
using FenviDor.Workbench;

namespace FenviDor.AddIn.Commands
{
    public class WorkbenchInitializedCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Registration comes first because the initialization tasks and the services below
            // resolve from this container.
            RegisterServices(IoC.Resolve<IUnityContainer>());
            foreach (var initializationTask in IoC.ResolveAll<IInitializationTask>())
            {
                initializationTask.Execute();
            }
            InitCustomStyles();
            InitDefaultFonts();

            UndoRedoService.Initialize();
            LanguageService.Initialize();

            FontUtility.SetDefaultFont(WorkbenchSingleton.MainWindow);

            WorkbenchSingleton.MainWindow.Icon = IoC.Resolve<IProductInformation>().DefaultIcon;

            // Removes every UI Automation event handler registered by this process before the
            // post-initialization tasks run.
            Automation.RemoveAllEventHandlers();

            // These tasks run last, when services, styles, fonts and the main window are already
            // set up.
            foreach (var initializedTask in IoC.ResolveAll<IWorkbenchInitializedTask>())
            {
                initializedTask.Execute();
            }
        }

        static void RegisterServices(IUnityContainer unityContainer)
        {
            var unityRegistry = new UnityRegistry(unityContainer);
            unityRegistry.Register();
            unityRegistry.RegisterOptions();
            // Wraps the application Dispatcher together with the SynchronizationContext of the
            // calling thread, so this should run on the UI thread.
            unityContainer.RegisterInstance(typeof(IMessageLoop), new DispatcherMessageLoop(Application.Current.Dispatcher, System.Threading.SynchronizationContext.Current));
            unityContainer.RegisterInstance(typeof(FenviDor.Workbench.IWorkbench), new SdWorkbench());
            // RegisterType makes Unity create a new wait dialog on each resolve, while
            // RegisterInstance above shares a single object.
            unityContainer.RegisterType(typeof(IAsynchronousWaitDialog), typeof(AsynchronousWaitDialogImpl));
            RegisterPads(unityContainer);
        }

        static void RegisterPads(IUnityContainer unityContainer)
        {
            // The pads register their existing singleton instances, so every resolve returns the
            // same pad.
            unityContainer.RegisterInstance(typeof (IErrorPad), ErrorListPad.Instance);
            unityContainer.RegisterInstance(typeof (IOutputPad), OutputPad.Instance);
            unityContainer.RegisterType(typeof(IBuildMessageService), typeof(BuildMessageService));
        }

        void InitCustomStyles()
        {
            var resourceDictionary = new ResourceDictionary
                                         {
                                             Source =
                                                 new Uri(
                                                 "/FenviDor;component/Themes/CustomStyles.xaml",
                                                 UriKind.RelativeOrAbsolute)
                                         };

            // Merging the dictionary into application resources makes the custom styles available
            // to every window.
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }

        void InitDefaultFonts()
        {
            // Reads the system message font size and family. OverrideMetadata throws if it is
            // called twice for the same type, so this can run only once per process.
            var fontSize = (double)Application.Current.FindResource(SystemFonts.MessageFontSizeKey);
            var fontFamily = (FontFamily)Application.Current.FindResource(SystemFonts.MessageFontFamilyKey);

            TextBlock.FontSizeProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(fontSize));
            TextElement.FontSizeProperty.OverrideMetadata(typeof(TextElement),
                new FrameworkPropertyMetadata(fontSize));
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(fontFamily));
            TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement),
                new FrameworkPropertyMetadata(fontFamily));
            // Display formatting mode makes TextBlock text use GDI-compatible metrics, which are
            // sharper at small sizes.
            TextOptions.TextFormattingModeProperty.OverrideMetadata(typeof(TextBlock),
                new FrameworkPropertyMetadata(TextFormattingMode.Display));
        }
    }
}
