/*
 * Code-behind for the remote PLC settings view. As an ILocator it maps the EthernetPLCInfos
 * location frame to the data grid dg and passes that map as a factory for LocateOnViewLoaded to
 * invoke. It returns that helper's task for the caller to await.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device.EthernetConnect;

namespace FenviDor.HMI.HMISetting
{
  /// <summary>
  /// RemotePLCSettingsView.xaml 的交互逻辑
  /// </summary>
  public partial class RemotePLCSettingsView : ILocator
  {
    public RemotePLCSettingsView()
    {
      InitializeComponent();
    }

    #region ILocator 成员

    public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
    {
      return LocatingHelper.LocateOnViewLoaded(
        locatingContext, token, errorCallback, this,
        () => new Dictionary<IdentityLocationFrame, FrameworkElement>
        {
          {EthernetConnectionLocationTable.EthernetPLCInfos, dg}
        });
    }

    #endregion
  }
}
