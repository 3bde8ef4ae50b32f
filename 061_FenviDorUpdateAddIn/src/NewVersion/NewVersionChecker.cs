using System;
using System.Threading;
using Torvoto.Annotations;
using FenviDor.Options;
using FenviDor.Update.AddIn.Update;

namespace FenviDor.Update.AddIn.NewVersion
{
    /// <summary>
    /// Looks for a newer version while the designer runs: after each interval it checks through the update
    /// service when automatic update is enabled at that time (the start-up check is the workbench command's).
    /// </summary>
    public class NewVersionChecker
    {
        /// <summary>
        /// Time between two checks.
        /// </summary>
        public static readonly TimeSpan CheckInterval = TimeSpan.FromHours(4);

        private readonly IAutoUpdateService _autoUpdateService;

        private readonly IAutoUpdateOption _autoUpdateOption;

        private Timer _timer;

        public NewVersionChecker([NotNull] IAutoUpdateService autoUpdateService, [NotNull] IAutoUpdateOption autoUpdateOption)
        {
            if (autoUpdateService == null)
            {
                throw new ArgumentNullException("autoUpdateService");
            }
            if (autoUpdateOption == null)
            {
                throw new ArgumentNullException("autoUpdateOption");
            }
            _autoUpdateService = autoUpdateService;
            _autoUpdateOption = autoUpdateOption;
        }

        public void StartChecking()
        {
            if (_timer == null)
            {
                _timer = new Timer(state => Check(), null, CheckInterval, CheckInterval);
            }
        }

        private void Check()
        {
            if (_autoUpdateOption.EnableAutoUpdate && !_autoUpdateService.ClosingForInstall)
            {
                _autoUpdateService.CheckForUpdate();
            }
        }
    }
}
