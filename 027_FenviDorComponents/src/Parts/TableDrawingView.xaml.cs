/*
 * Code-behind for the table drawing view. Locate maps the trigger-address, header-window and
 * footer-window location frames to their named controls, and LocatingHelper resolves the request
 * once the view is loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.HMI.DataSource;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models;
using FenviDor.Locating;
using FenviDor.Components;
using System.Threading.Tasks;
using System.Threading;
using FenviDor.Asynchronous;


namespace FenviDor.Components.Parts
{
    public partial class TableDrawingView : UserControl, ILocator
    {
        public TableDrawingView()
        {
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {

            // The map is passed as a factory and built only when LocatingHelper calls it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
                new Dictionary<IdentityLocationFrame, FrameworkElement>
                {                   
                    { PrinttingSettingLocationTable.TriggerAddress, TriggerAddress },
                    { PrinttingSettingLocationTable.HeaderWindow, Header },
                    { PrinttingSettingLocationTable.FooterWindow, Footer },
                });
        }
    }
}
