/*
 * Supplies a Guid-keyed pick list of the current project's basic HMI windows, with an extra first
 * entry that stands for no window. Fetch builds it through the CSLA data portal, which calls
 * DataPortal_Fetch. Callers can then drop single entries by key with RemoveItem.
 */
using System;
using System.Linq;
using Csla;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Window;
using FenviDor.Services;
using FenviDor.Hmi.Services;

namespace FenviDor.Components.DataSource
{
    public class HMIWindowsNameCollection : NameValueListBase<Guid, string>
    {
        private HMIWindowsNameCollection()
        {
        }

        public static HMIWindowsNameCollection Fetch()
        {
            return DataPortal.Fetch<HMIWindowsNameCollection>();
        }

        /// <summary>
        /// The first entry, keyed by Guid.Empty, stands for no window; the basic windows follow,
        /// sorted by Settings.Id.
        /// </summary>
        private void DataPortal_Fetch()
        {
            var ws = HmiServices.ProjectService.CurrentProject.Services.WindowService;
            this.AllowRemove = true;
            //normal
            this.Items.Add(new NameValuePair(Guid.Empty, "无"));
            // Sorting by Settings.Id keeps the order stable however the window manager returns the
            // windows. Each entry is keyed by UniqueId, not by Id.
            foreach (var x in ws.WindowManager.GetWindows(WindowType.Basic).OrderBy(t => t.Settings.Id))
            {
                // The display text comes from HmiWindowHelper.GetFullName, using the shared string
                // parser.
                var item = x.Settings;
                this.Items.Add(
                    new NameValuePair( item.UniqueId,
                        HmiWindowHelper.GetFullName(item, Fs.StringParser)));
            }
        }

        public void RemoveItem(Guid Key)
        {
            // If no pair has this key, GetItemByKey finds nothing and the list stays as it was.
            this.Items.Remove(this.GetItemByKey(Key)); 
        }
    }
}
