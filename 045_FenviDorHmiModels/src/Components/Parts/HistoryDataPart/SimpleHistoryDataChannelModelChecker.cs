/*
 * Runs rule checks on every address that one history-data channel's axis display settings
 * currently use. It reuses SimpleHistoryDataChannelModellAddressProvider, so the addresses checked
 * follow the same statistics and calculation switches as search.
 */
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// 历史数据Y轴显示设置规则检查器
  /// </summary>
  internal class SimpleHistoryDataChannelModelChecker:IChecker
  {
    private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel _model;
    public SimpleHistoryDataChannelModelChecker(FenviDor.Hmi.Components.Parts.HistoryDataPart.ISimpleHistoryDataChannelModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }
      _model = model;
    }
    /// <summary>
    /// Both arguments are required; null for either throws ArgumentNullException before any address
    /// is examined.
    /// </summary>
    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      if (ruleContext == null)
      {
        throw new ArgumentNullException("ruleContext");
      }
      if (parentLocation == null)
      {
        throw new ArgumentNullException("parentLocation");
      }
      // Each address found under parentLocation is checked at its own location, with false passed
      // through as is.
      foreach (var searchResult in new SimpleHistoryDataChannelModellAddressProvider(_model).GetAddresses(parentLocation))
      {
        AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, false);
      }
    }
  }
}
