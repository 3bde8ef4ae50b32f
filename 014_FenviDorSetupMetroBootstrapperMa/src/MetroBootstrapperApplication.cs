using System;
using FenviDor.Setup.MetroBootstrapper.Main;
using FenviDor.Setup.MetroBootstrapper.Main.Infrastructure;
using FenviDor.Setup.MetroBootstrapper.Main.Infrastructure.Native;
using FenviDor.Setup.MetroBootstrapper.Main.ViewModels;
using FenviDor.Setup.MetroBootstrapper.Main.ViewModels.Steps.Implementations;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using VirtoCommerce.ManagementClient.Core.Infrastructure;

[assembly: BootstrapperApplication(typeof(MetroBootstrapperApplication))]

namespace FenviDor.Setup.MetroBootstrapper.Main
{
    /// <summary>
    /// The application that Burn loads: it creates the last step from the bundle's variables, then runs detect, plan
    /// (the command's action) and apply, and gives the step the result of the apply before the step handles it.
    /// </summary>
    public class MetroBootstrapperApplication : BootstrapperApplication, IMainViewModel, IViewModelsFactory<IMainViewModel>, IProductInformation
    {
        private OperationCompletedStepViewModel completedStep;

        /// <summary>Without a window the user cancels nothing.</summary>
        public bool Cancelled => false;

        public string ProductName => Variable("ProductName");
        public string ProductCompanyName => Variable("ProductCompanyName");
        public string ProductTitle => Variable("ProductTitle");
        public string OemName => Variable("OemName");

        private string Variable(string name) => Engine.StringVariables.Contains(name) ? Engine.StringVariables[name] : string.Empty;

        public IMainViewModel GetViewModelInstance(params object[] parameters) => this;

        public void Shutdown(int exitCode) => Engine.Quit(exitCode);

        protected override void Run()
        {
            // Subscribed before the step, so the step sees the result when its own handlers run.
            DetectComplete += (sender, e) =>
            {
                if (HResult.Succeeded(e.Status))
                    Engine.Plan(Command.Action);
                else
                    Failed(e.Status);
            };
            PlanComplete += (sender, e) =>
            {
                if (HResult.Succeeded(e.Status))
                    Engine.Apply(IntPtr.Zero);
                else
                    Failed(e.Status);
            };
            ApplyComplete += (sender, e) =>
            {
                completedStep.Result = !HResult.Succeeded(e.Status) ? OperationResult.Failed
                    : Command.Action == LaunchAction.Uninstall ? OperationResult.SuccessfulUninstall : OperationResult.SuccessfulInstall;
            };
            completedStep = new OperationCompletedStepViewModel(this, Engine, this, this);
            // The step ends only a run without a full display (the wizard's window would end the others); there is no
            // window here, so a full display ends, once the step has handled the result, with the step's exit code.
            if (Command.Display == Display.Full)
            {
                DetectComplete += (sender, e) => { if (!HResult.Succeeded(e.Status)) Shutdown(completedStep.ExitCode); };
                PlanComplete += (sender, e) => { if (!HResult.Succeeded(e.Status)) Shutdown(completedStep.ExitCode); };
                ApplyComplete += (sender, e) => Shutdown(completedStep.ExitCode);
            }
            Engine.Detect();
        }

        /// <summary>A failed detect or plan: the step's result, and its exit code the failure's.</summary>
        private void Failed(int status)
        {
            completedStep.ExitCode = status;
            completedStep.Result = OperationResult.Failed;
        }
    }
}
