/*
 * Gathers and searches the writable addresses of a history-data part by handing each of its five
 * settings areas to its own provider. The areas are normal settings, data query, display
 * conditions, printing settings and channel display. GetAddresses concatenates what each
 * sub-provider returns. FindAddress gives each sub-provider its own location branch under the
 * parent, so a search result's location leads back through HistoryDataLocationManager.
 * ReplaceAddress relies on that manager to resolve such a location.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart.HistoryDataQuery;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;

namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// Exposes one history-data model to the component-level address search; a new sub-provider is
  /// built on every call, so results reflect the model's current state.
  /// </summary>
  internal class HistoryDataAddressProvider : IComponentAddressProvider
  {
    private readonly FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel _model;
    public HistoryDataAddressProvider([NotNull]FenviDor.Hmi.Components.Parts.HistoryDataPart.IHistoryDataModel model)
    {
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }
      _model = model;
    }
    public IEnumerable<IWritableAddress> GetAddresses()
    {
      var result = new List<IWritableAddress>();
      // Results keep this fixed area order; reordering these calls changes the order callers
      // receive addresses in.
      result.AddRange(new HistoryDataNormalAddressProvider(_model.NormalModel).GetAddresses());
      // The true flag is passed through to the query provider unchanged, the same value
      // FindAddress uses.
      result.AddRange(new HistoryDataQueryAddressProvider(_model.DataQueryModel, true).GetAddresses());
      result.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
      result.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawingInfo.PrinttingSettingInfo).GetAddresses());
      result.AddRange(new HistoryDataChannelDisplayAddressProvider(_model.HistoryDataChannelDisplayInfo).GetAddresses());
      return result;
    }

    public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation, Guid? UniqueId)
    {
      bool UniqueIdNotMatched = false;
      var searchResults = new List<AddressSearchResult>();
      if (UniqueId.HasValue)
      {
        if ((UniqueId.HasValue) && (UniqueId != Guid.Empty))
        {
          if (_model.UniqueId != UniqueId)
          {
            return searchResults;
          }
          UniqueIdNotMatched = true;
        }
      }
      if (UniqueIdNotMatched) return searchResults;
      // Each area's frame from HistoryDataLocationTable is appended to a new location, so every
      // result carries the branch it came from.
      searchResults.AddRange(new HistoryDataNormalAddressProvider(_model.NormalModel).FindAddresses(options, parentLocation.AppendNew(HistoryDataLocationTable.NormalInfo)));
      searchResults.AddRange(new HistoryDataQueryAddressProvider(_model.DataQueryModel, true).FindAddresses(options, parentLocation.AppendNew(HistoryDataLocationTable.HistoryDataQuery)));
      searchResults.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(HistoryDataLocationTable.DisplaySettingsInfo)));
      searchResults.AddRange(new PrinttingSettingAddressProvider(_model.TableDrawingInfo.PrinttingSettingInfo).FindAddresses(options, parentLocation.AppendNew(HistoryDataLocationTable.TableDrawingInfo)));
      searchResults.AddRange(new HistoryDataChannelDisplayAddressProvider(_model.HistoryDataChannelDisplayInfo).FindAddresses(options, parentLocation.AppendNew(HistoryDataLocationTable.HistoryDataChannelDisplayInfo)));
      return searchResults;
    }

    public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      // The location manager walks the frames in locatingContext down to one IWritableAddress, and
      // options.Replace receives it with a null second argument.
      return options.Replace(new HistoryDataLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
    }

    /// <summary>
    /// Calling this always throws NotSupportedException.
    /// </summary>
    public IEnumerable<IWritableAddress> GetAddressesByUniqueId(Guid? UniqueId)
    {
      throw new NotSupportedException();
    }
  }
}
