using wyDay.Controls;

namespace FenviDor.Update.AddIn.Update
{
    /// <summary>
    /// The designer's self-update over the wyUpdate backend: checks for a newer version, and tells whether the
    /// program is closing to install one.
    /// </summary>
    public interface IAutoUpdateService
    {
        AutomaticUpdaterBackend AuBackend { get; }

        bool ClosingForInstall { get; }

        /// <summary>Checks in the background; a newer version is offered in the update information window.</summary>
        void CheckForUpdate();

        /// <summary>Checks now, closing an update window that is still open.</summary>
        void ForceCheckForUpdate();
    }
}
