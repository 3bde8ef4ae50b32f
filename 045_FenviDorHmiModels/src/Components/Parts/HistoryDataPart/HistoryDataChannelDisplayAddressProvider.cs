/*
 * Enumerates, searches and replaces the addresses held by a history-data chart's per-channel axis
 * display settings. Each channel in SimpleHistoryDataChannels is handed to
 * SimpleHistoryDataChannelModellAddressProvider. Search results are placed under a
 * SimpleHistoryDataChannels frame followed by the channel's index frame.
 * HistoryDataChannelDisplayLocationManager later resolves that path for replacement.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// 历史数据图表坐标轴显示设置按地址查找替换
  /// </summary>
  internal class HistoryDataChannelDisplayAddressProvider:Address.AddressProvider
  {
    private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataChannelDisplayModel _models;
    public HistoryDataChannelDisplayAddressProvider(FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataChannelDisplayModel models)
    {
      if (models == null)
      {
        throw new ArgumentNullException("models");
      }
      _models = models;
    }
    public override IEnumerable<FenviDor.Hmi.Address.IWritableAddress> GetAddresses()
    {
      var result = new List<FenviDor.Hmi.Address.IWritableAddress>();
      // A null channel collection is treated as empty, so the result is an empty list rather than
      // an exception.
      foreach (var simpleHistoryDataChannel in (_models.SimpleHistoryDataChannels ?? Enumerable.Empty<FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel>()))
      {
        result.AddRange(new SimpleHistoryDataChannelModellAddressProvider(simpleHistoryDataChannel).GetAddresses());
      }
      return result;
    }

    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<FenviDor.Hmi.Address.IAddress, bool> filter)
    {
      var result = new List<FenviDor.Hmi.SearchAndReplace.Address.AddressSearchResult>();
      // The sequence is materialised into a list so each channel can be paired with its position
      // index.
      var simpleHistoryDataChannels = (_models.SimpleHistoryDataChannels ?? Enumerable.Empty<FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel>()).ToList();
      for (int i = 0; i <simpleHistoryDataChannels.Count; i++)
      {
        // Channel i is searched under parent, SimpleHistoryDataChannels, index i; for example the
        // third channel gets index frame 2.
        result.AddRange(new SimpleHistoryDataChannelModellAddressProvider(simpleHistoryDataChannels[i]).FindAddresses(parentLocation
            .AppendNew(HistoryDataLocationTable.SimpleHistoryDataChannels)
            .AppendNew(HistoryDataLocationTable.GetIndexLocationFrame(i)),filter));
      }
      return result;
    }

    protected override FenviDor.Hmi.Address.IAddress ReplaceAddressCore(LocatingContext locatingContext, FenviDor.Hmi.SearchAndReplace.Address.AddressReplaceOptions options)
    {
      // The location manager resolves the channel-and-index path in locatingContext to one address
      // before options.Replace is applied.
      return options.Replace(new HistoryDataChannelDisplayLocationManager(_models).GetData<FenviDor.Hmi.Address.IWritableAddress>(locatingContext), null);
    }
  }
}
