namespace FenviDor.Setup.MetroBootstrapper.Main.ViewModels
{
    /// <summary>
    /// The setup's main window: ends the setup with an exit code; tells whether the user cancelled.
    /// </summary>
    public interface IMainViewModel
    {
        bool Cancelled { get; }

        void Shutdown(int exitCode);
    }
}
