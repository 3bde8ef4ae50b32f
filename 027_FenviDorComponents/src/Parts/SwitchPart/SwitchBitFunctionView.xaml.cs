/*
 * Code-behind for the bit-function switch dialog. The constructor builds the XAML-defined
 * controls, and Locate lets a locating request reach the address field once the view has loaded.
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
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Locating;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// SwitchBitFunctionView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchBitFunctionView : UserControl, ILocator
    {
        public SwitchBitFunctionView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map from the address location frame to the address element is built in a lambda
            // that the helper invokes. The token and error callback pass through unchanged.
            return LocatingHelper.LocateOnViewLoaded(
                locatingContext,
                token,
                errorCallback,
                this,
                () => new Dictionary<IdentityLocationFrame, FrameworkElement>
                    {
                        { SwitchBitFunLocationTable.Address, address }
                    });
        }
    }
}
