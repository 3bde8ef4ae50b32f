using System.Diagnostics;
using System.Linq;

namespace FenviDor.Utility
{
    // Used by 056's HMISettingViewModel, which closes the running simulator (FSGUI, then every fds)
    // before the settings are saved.
    public static class ProcessHelper
    {
        /// <summary>
        /// The first running process of that name (no extension), or null when none runs.
        /// </summary>
        public static Process GetProcessByName(string processName)
        {
            return Process.GetProcessesByName(processName).FirstOrDefault();
        }
    }
}
