namespace FenviDor.Setup.MetroBootstrapper.Main.Infrastructure
{
    /// <summary>
    /// How the setup's operation ended.
    /// </summary>
    public enum OperationResult
    {
        None,
        SuccessfulInstall,
        SuccessfulUninstall,
        Downgrade,
        Cancelled,
        Failed,
    }
}
