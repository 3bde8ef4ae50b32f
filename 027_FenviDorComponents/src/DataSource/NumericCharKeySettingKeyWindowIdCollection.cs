/*
 * A CSLA name/value list of the project's keyboard-type windows, sorted by window Id. Each entry
 * is keyed by the window's UniqueId Guid, so the key does not depend on the Id shown in the text.
 */
using System;
using System.Linq;
using Csla;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;

namespace FenviDor.Components.DataSource
{
    public class NumericCharKeySettingKeyWindowIdCollection : NameValueListBase<Guid, string>
    {
        private NumericCharKeySettingKeyWindowIdCollection()
        {
        }

        public static NumericCharKeySettingKeyWindowIdCollection Fetch()
        {
            return DataPortal.Fetch<NumericCharKeySettingKeyWindowIdCollection>();
        }

        public void DataPortal_Fetch()
        {
            // Sorting by Settings.Id makes the dropdown order follow window numbers, not the order
            // the window manager returns.
            var models =
                HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(
                    WindowType.Keyboard)
                    .OrderBy(t => t.Settings.Id);


            foreach (IWindowInformation model in models)
            {
                IWindowSettings settings = model.Settings;

                // The text is the result of HmiWindowHelper.GetIdWithType for the window's type
                // and Id, then a colon, then the window name.
                Items.Add(new NameValuePair(settings.UniqueId,
                    string.Format("{0}:{1}", HmiWindowHelper.GetIdWithType(settings.Type, settings.Id), settings.Name)));
            }
        }
    }
}
