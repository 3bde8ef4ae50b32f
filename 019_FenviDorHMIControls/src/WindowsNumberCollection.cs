/*
 * Read-only Csla name-value list that maps each window's UniqueId to a display label, filled
 * through Csla's DataPortal. Fetch passes the window type, Basic by default, to DataPortal_Fetch.
 * That method reads the windows of the type from the current project's window manager in ascending
 * Settings.Id order.
 */
#region Using Directives

using System;
using Csla;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using System.Linq;
using FenviDor.Hmi.Models.Window;

#endregion

namespace FenviDor.HMI.Controls
{
    public class WindowsNumberCollection : NameValueListBase<Guid, string>
    {
        #region Constructors and Destructors

        private WindowsNumberCollection()
        {
            // prevent direct creation
            // use factory methods
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Lists basic windows unless another type is given.
        /// </summary>
        public static WindowsNumberCollection Fetch(WindowType type=WindowType.Basic)
        {
            return DataPortal.Fetch<WindowsNumberCollection>(type);
        }
        #endregion

        /// <summary>
        /// Each label takes the form "&lt;typed id&gt;:&lt;name&gt;", where the typed id comes from
        /// HmiWindowHelper.GetIdWithType on the window's type and Id. Each key is the window's
        /// UniqueId.
        /// </summary>
        public void DataPortal_Fetch(WindowType type)
        {
            foreach (var windowInformation in HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(type).OrderBy(t => t.Settings.Id))
            {
                var settings = windowInformation.Settings;
                Items.Add(new NameValuePair(settings.UniqueId, string.Format("{0}:{1}", HmiWindowHelper.GetIdWithType(settings.Type, settings.Id), settings.Name)));
              
            }
        }
    }
}
