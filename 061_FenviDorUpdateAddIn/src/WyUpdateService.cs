/*
 * Implements IUpdateService by passing through ClosingForInstall of the shared AutomaticUpdater
 * held by UpdateService.
 */
namespace FenviDor.Update.AddIn
{
    public class WyUpdateService : IUpdateService
    {
        #region Public Properties

        public bool ClosingForInstall
        {
            get
            {
                return UpdateService.AutomaticUpdater.ClosingForInstall;
            }
        }

        #endregion
    }
}
