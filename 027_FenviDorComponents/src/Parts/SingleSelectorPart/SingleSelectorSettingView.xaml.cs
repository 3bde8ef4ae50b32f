/*
 * A settings user control that answers locate requests by passing
 * LocatingHelper.LocateOnViewLoaded the context, token, error callback, itself and a factory for a
 * map from location-table entries to its own named controls.
 */
using Csla.Xaml;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.HMIConfiguration;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart.Setting;
using System.Threading.Tasks;
using System.Threading;

namespace FenviDor.Components.Parts.SingleSelectorPart
{
    public partial class SingleSelectorSettingView : UserControl, FenviDor.Hmi.Locating.ILocator
    {
        public SingleSelectorSettingView()
        {
            InitializeComponent();
        }

        #region ILocator Members

        public Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // The map is passed as a lambda, so it is built only when the helper calls it. Each
            // key pairs with one control, for example LableSource with comboBox1 and
            // ProjectDataInfo with ItemsCount. A new table entry needs a line here to reach a
            // control.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {SingleSelectorSettingLocationTable.ErrorAddress,ErrorAddress},
                {SingleSelectorSettingLocationTable.ControlAddress,EnableControlAddress},
                {SingleSelectorSettingLocationTable.LableSource,comboBox1},
                {SingleSelectorSettingLocationTable.ProjectDataInfo,ItemsCount},
                {SingleSelectorSettingLocationTable.CharAddress,CharAddressInfo},
                {SingleSelectorSettingLocationTable.RefreshAddress,RefreshAddress}
            });
        }

        #endregion
    }
}
