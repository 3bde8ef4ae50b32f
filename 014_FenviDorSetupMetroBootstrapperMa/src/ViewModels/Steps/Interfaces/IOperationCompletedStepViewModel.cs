using FenviDor.Setup.MetroBootstrapper.Main.Infrastructure;

namespace FenviDor.Setup.MetroBootstrapper.Main.ViewModels.Steps.Interfaces
{
    /// <summary>
    /// The wizard's last step: the result of the operation and what can follow it.
    /// </summary>
    public interface IOperationCompletedStepViewModel
    {
        OperationResult Result { get; set; }
        string Message { get; set; }
        bool NeedReboot { get; }
        bool DoReboot { get; set; }
        bool IsLaunchSoftwareAvailable { get; }
        bool LaunchConfigurationWizard { get; set; }
        int ExitCode { get; set; }
    }
}
