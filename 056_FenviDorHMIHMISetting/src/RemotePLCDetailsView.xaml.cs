/*
 * Code-behind for the remote PLC details view. As an ILocator it answers locating requests by
 * mapping three Ethernet PLC location frames to the controls that show them. The map is passed as
 * a factory, so the named controls are looked up only when LocateOnViewLoaded invokes it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;

namespace FenviDor.HMI.HMISetting
{
  /// <summary>
  /// RemotePLCDetailsView.xaml 的交互逻辑
  /// </summary>
  public partial class RemotePLCDetailsView : ILocator
  {
    public RemotePLCDetailsView()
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
          {EthernetPLCLocationTable.AddressOfStationNo, AddressOfStationNo},
          {EthernetPLCLocationTable.IPPort, IPPort},
          {EthernetPLCLocationTable.HMIAddressSource, IPAddressInputInfo}
        });
    }

    #endregion
  }
}
