/*
 * Builds a read-only lookup from unique id to full display name for every basic window of the
 * current project, sorted by each window's Settings.Id. Fetch goes through the CSLA data portal,
 * which runs DataPortal_Fetch on a new instance, so each call rebuilds the list from the project's
 * current windows.
 */
using System;
using System.Linq;
using Csla;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction
{
    /// <summary>
    /// Lookup of the basic windows' unique ids to display names, ordered by window Id.
    /// </summary>
    public class WindowsNumberCollection : Csla.NameValueListBase<Guid, string>
    {
        private WindowsNumberCollection()
        {

        }

        public static WindowsNumberCollection Fetch()
        {
            return DataPortal.Fetch<WindowsNumberCollection>();
        }

        public void DataPortal_Fetch()
        {
            var hmiWindowService = HmiServices.ProjectService.CurrentProject.Services.WindowService;
            foreach (var item in hmiWindowService.WindowManager.GetWindows(WindowType.Basic).OrderBy(t => t.Settings.Id))
            {
                var settings = item.Settings;
                Items.Add(new NameValuePair(settings.UniqueId, HmiWindowHelper.GetFullName(settings, Fs.StringParser)));
            }
        }
    }
}
