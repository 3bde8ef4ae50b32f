using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// The pages a window action can switch to: the previous and the next page first (positions 0 and 1),
    /// then each basic window of the current project by number, keyed by page type with the window's id and
    /// name as value.
    /// </summary>
    public class SwitchPageTypeCollection : NameValueListBase<HMIWindowSwitchPageType, KeyValuePair<Guid, string>>
    {
        private SwitchPageTypeCollection()
        {
        }

        public static SwitchPageTypeCollection Fetch()
        {
            return DataPortal.Fetch<SwitchPageTypeCollection>();
        }

        private void DataPortal_Fetch()
        {
            Items.Add(new NameValuePair(HMIWindowSwitchPageType.PreviousPage,
                new KeyValuePair<Guid, string>(Guid.Empty, StringParser.Parse("${res:HMIWindowSwitchToPreviousPage}"))));
            Items.Add(new NameValuePair(HMIWindowSwitchPageType.NextPage,
                new KeyValuePair<Guid, string>(Guid.Empty, StringParser.Parse("${res:HMIWindowSwitchToNextPage}"))));

            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return;
            }

            foreach (var window in project.Services.WindowService.WindowManager.GetWindows(WindowType.Basic).OrderBy(w => w.Settings.Id))
            {
                Items.Add(new NameValuePair(HMIWindowSwitchPageType.CustomPage,
                    new KeyValuePair<Guid, string>(window.Settings.UniqueId, HmiWindowHelper.GetFullName(window.Settings, Fs.StringParser))));
            }
        }
    }
}
