/*
 * Code-behind for the PLC control configuration view. It answers locating requests by handing
 * LocatingHelper.LocateOnViewLoaded the PLCControlInfos element and a table that maps the
 * PLCControlInfos location frame to that element.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations.PLCControl;
using FenviDor.Locating;

namespace FenviDor.HMI
{
    /// <summary>
    /// PLCControlConfigView.xaml 的交互逻辑
    /// </summary>
    public partial class PLCControlConfigView : ILocator
    {
        public PLCControlConfigView()
        {
            InitializeComponent();
        }

        #region ILocator Members

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // PLCControlInfos is passed both on its own and as the only map entry. The dictionary
            // is built inside a lambda, so it is created whenever the helper calls that lambda,
            // not when Locate runs.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, PLCControlInfos, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                { PLCControlConfigLocationTable.PLCControlInfos, PLCControlInfos }
            });
        }

        #endregion
    }
}
