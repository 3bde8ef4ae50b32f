/*
 * Code-behind for the window-operation switch action view; Locate has LocatingHelper wait for the
 * view to load and maps the window location frame to the WindowComb element so locating can reach
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction
{
    /// <summary>
    /// WindowOperSwitchActionView.xaml 的交互逻辑
    /// </summary>
    public partial class WindowOperSwitchActionView : ILocator
    {
        public WindowOperSwitchActionView()
        {
            InitializeComponent();
        }
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this,
            () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {SwitchSettingsLocationTable.WindowId, WindowComb},
            });
        }
    }
}
