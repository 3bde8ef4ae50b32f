/*
 * Code-behind for the function-key switch dialog. The constructor builds the XAML controls, and
 * Locate maps the macro-setting location frame to the MacroSetting element so a locating request
 * can reach it once the view has loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// SwitchFKeyFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchFKeyFunctionView : UserControl, ILocator
    {
        public SwitchFKeyFunctionView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The token and error callback pass straight to the helper, and the map is built in a
            // lambda the helper invokes.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
					{
                        { SwitchFKeyFuncLocationTable.MacroSetting,MacroSetting }
                    });
        }
    }
}
