/*
 * WPF user control for switch properties that lets a locating context find its check box and
 * action grid, handing the lookup to LocatingHelper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Asynchronous;
using FenviDor.Locating;
 
namespace FenviDor.Components.Parts.SwitchPart {
    /// <summary>
    /// SwitchPropertyView.xaml 的交互逻辑
    /// </summary>
    public partial class SwitchPropertyView : UserControl, ILocator {
        public SwitchPropertyView() {
            // Must run first, since it assigns the checkBox2 and dataGrid fields that the Locate
            // map reads.
            this.InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback) {
            // The map is a lambda, so it is built only when the helper calls it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>{
                { SwitchPropertyLocationTable.SwitchCheckBox, this.checkBox2},
                { SwitchPropertyLocationTable.ActionList, this.dataGrid}
            });
        }
    }
}
