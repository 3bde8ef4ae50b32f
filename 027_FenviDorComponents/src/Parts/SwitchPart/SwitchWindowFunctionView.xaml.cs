/*
 * Code-behind for the dialog that edits a switch's window-function action. Locate hands the
 * locating context the view, the cancellation token and the error callback, and a factory that
 * maps the WindowNo location frame to the WindowNo element, for use once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Components.Parts;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Asynchronous;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// SwitchWindowFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchWindowFunctionView:ILocator
    {
        public SwitchWindowFunctionView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The lambda defers reading the named element until the context invokes it.
            return locatingContext.LocateOnViewLoaded(token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {SwitchWindowFunLocationTable.WindowNo, WindowNo}
            });
        }
    }
}
