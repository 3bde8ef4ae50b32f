namespace FenviDor.Setup.MetroBootstrapper.Main.Infrastructure.Native
{
    /// <summary>
    /// Exit codes of the setup (Windows Installer error codes).
    /// </summary>
    public enum ErrorCode
    {
        UserCancelledInstall = 1602,
        DowngradeTooLowVersion = 1638,
    }
}
