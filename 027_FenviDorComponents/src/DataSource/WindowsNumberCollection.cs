/*
 * A CSLA name/value list of the project's basic windows, sorted by window Id. Each entry is keyed
 * by the window's UniqueId Guid and shown with its full name.
 */
using System;
using System.Linq;
using Csla;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Services.Fs;

namespace FenviDor.Components.DataSource
{
    public class WindowsNumberCollection : NameValueListBase<Guid, string>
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
            // Only Basic-type windows are listed, and sorting by Settings.Id puts them in
            // window-number order.
            var models =
                HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(
                    WindowType.Basic)
                    .OrderBy(t => t.Settings.Id);

            foreach (IWindowInformation model in models)
            {
                IWindowSettings settings = model.Settings;

                // The full name is built with the program's string parser so resource placeholders in it
                // resolve to localized text.
                Items.Add(new NameValuePair(settings.UniqueId,
                    settings.GetFullName(Fs.StringParser)));
            }
        }
    }
}
