/*
 * Code-behind for the manual calculation view that answers navigation requests. Through
 * LocatingHelper, it maps the UpperLowerLimit frame to the UpperAddressView element so that
 * locating this view brings the upper-limit editor into focus once the view is loaded.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    /// <summary>
    /// ManualCalculateOperationView.xaml 的交互逻辑
    /// </summary>
    public partial class ManualCalculateOperationView : UserControl, ILocator
    {
        public ManualCalculateOperationView()
        {
            InitializeComponent();
        }

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The frame-to-element table comes from a delegate rather than being built here, so
            // the named element field is read only when LocatingHelper calls it.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>()
                {
                    { WordSwitchActionLocationTable.UpperLowerLimit, UpperAddressView },
                });
        }
    }
}
