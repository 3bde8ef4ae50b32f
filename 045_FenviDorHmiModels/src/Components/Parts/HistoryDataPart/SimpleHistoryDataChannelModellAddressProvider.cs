/*
 * Lists, searches and replaces the addresses used by one history-data channel's axis display
 * settings. Min, max and average addresses take part only when UseStatistics is set. Zoom gain and
 * zoom offset addresses take part only when UseCalculate is set and their own value type is
 * Variable. Search results get the address's frame from HistoryDataLocationTable appended.
 * SimpleHistoryDataChannelModelLocationManager maps those frames back for replacement.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// 单条历史数据坐标轴显示设置按地址查找替换
  /// </summary>
  internal class SimpleHistoryDataChannelModellAddressProvider:AddressProvider
  {
    private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel _model;
    public SimpleHistoryDataChannelModellAddressProvider(FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }
      _model = model;
    }
    /// <summary>
    /// Iterator method: the model's flags are read when the result is enumerated, not when this
    /// method is called.
    /// </summary>
    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      // With statistics on and both zoom values Variable under calculation, five addresses come
      // back in the order min, max, avg, gain, offset; with both flags off the sequence is empty.
      if (_model.UseStatistics)
      {
        yield return _model.MinAddress;
        yield return _model.MaxAddress;
        yield return _model.AvgAddress;
      }
      if (_model.UseCalculate)
      {
        // A zoom value whose type is not Variable has no address to report, even with calculation
        // on.
        if (_model.ZoomGainValueType==FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          yield return _model.ZoomGainAddress;
        }
        if (_model.ZoomOffsetValueType == FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          yield return _model.ZoomOffsetAddress;
        }
      }
    }

    /// <summary>
    /// Uses the same inclusion rules as GetAddresses, so search never returns an address that
    /// GetAddresses would skip.
    /// </summary>
    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
    {
      if (_model.UseStatistics)
      {
        // AddressUtils.FindAddress applies the filter to one address at the location that ends
        // with its frame.
        foreach (var address in AddressUtils.FindAddress(_model.MinAddress, parentLocation.AppendNew(HistoryDataLocationTable.MinAddress), filter))
        {
          yield return address;
        }
        foreach (var address in AddressUtils.FindAddress(_model.MaxAddress, parentLocation.AppendNew(HistoryDataLocationTable.MaxAddress), filter))
        {
          yield return address;
        }
        foreach (var address in AddressUtils.FindAddress(_model.AvgAddress, parentLocation.AppendNew(HistoryDataLocationTable.AvgAddress), filter))
        {
          yield return address;
        }
      }
      if (_model.UseCalculate)
      {
        if (_model.ZoomGainValueType == FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          foreach (var address in AddressUtils.FindAddress(_model.ZoomGainAddress, parentLocation.AppendNew(HistoryDataLocationTable.ZoomGainAddress), filter))
          {
            yield return address;
          }
        }
        if (_model.ZoomOffsetValueType == FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharValueType.Variable)
        {
          foreach (var address in AddressUtils.FindAddress(_model.ZoomOffsetAddress, parentLocation.AppendNew(HistoryDataLocationTable.ZoomOffsetAddress), filter))
          {
            yield return address;
          }
        }
      }
    }

    /// <summary>
    /// The location manager turns the frames in locatingContext into the target address, and
    /// options.Replace gets it with a null second argument.
    /// </summary>
    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      return options.Replace(new SimpleHistoryDataChannelModelLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
    }
  }
}
