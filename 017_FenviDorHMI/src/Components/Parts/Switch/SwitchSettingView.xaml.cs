/*
 * Code-behind for the switch settings view that lets the locating system find elements inside it.
 * Locate passes LocatingHelper.LocateOnViewLoaded a factory that maps the Actions frame of
 * SwitchSettingsLocationTable to the DgActions element.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Locating;

// ReSharper disable once CheckNamespace
namespace FenviDor.Hmi.Components.Parts.Switch
{
    /// <summary>
    /// SwitchSettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchSettingView : UserControl, ILocator
    {
        public SwitchSettingView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is built by a delegate, so DgActions is read only when the helper invokes
            // it, not at the moment Locate is called.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
            {
                [SwitchSettingsLocationTable.Actions] = DgActions
            });
        }
    }
}
