/*
 * Lists the current project's basic windows as Guid/name pairs for selection. Fetch and
 * FetchWithEmptyWindow both go through the DataPortal to DataPortal_Fetch, passing a flag that
 * decides whether a blank entry comes first.
 */
using System;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.DataSource
{
    public class WindowCollection : NameValueListBase<Guid, string>
    {
        private WindowCollection()
        {
        }

        /// <summary>
        /// 获得所有
        /// </summary>
        public static WindowCollection Fetch()
        {
            return DataPortal.Fetch<WindowCollection>(false);
        }

        /// <summary>
        /// Called by the DataPortal through reflection with the argument passed to
        /// DataPortal.Fetch.
        /// </summary>
        [UsedImplicitly]
        private void DataPortal_Fetch(bool flag)
        {
            IsReadOnly = false;
            if (flag)
            {
                // The blank entry has key Guid.Empty and an empty name, so a selection of no
                // window can be represented.
                Add(new NameValuePair(Guid.Empty, string.Empty));
            }
            var winLayer = HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(WindowType.Basic);
            // Only basic windows are listed, sorted by their numeric Id. Each is
            // keyed by its UniqueId.
            foreach (var window in winLayer.OrderBy(t => t.Settings.Id))
            {

                IWindowSettings winSetting = window.Settings;

                // The display name is built by HmiWindowHelper.GetFullName from the window
                // settings.
                Add(new NameValuePair(winSetting.UniqueId, HmiWindowHelper.GetFullName(winSetting, Fs.StringParser)));
            }
            IsReadOnly = true;
        }

        /// <summary>
        /// 获得所有
        /// </summary>
        public static WindowCollection FetchWithEmptyWindow()
        {
            return DataPortal.Fetch<WindowCollection>(true);
        }
    }
}
