/*
 * Gathers, searches and replaces the writable addresses of a pipeline component by delegating to
 * the address providers of its sub-settings. GetAddresses and FindAddress both consult the flow
 * block, dynamic graph and display-condition providers in that order. FindAddress tags each search
 * with the matching PipelineLocationTable frame. ReplaceAddress follows a location back through
 * PipelineLocationManager, which routes on those same frames, so the frames used in both places
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.FlowBlock;
using FenviDor.Hmi.Models.Components.Parts.PipelinePart.Normal;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PipelinePart
{
  public class PipelineAddressProvider : IComponentAddressProvider
  {
    [NotNull] private readonly IPipelineModel _model;

    public PipelineAddressProvider([NotNull] IPipelineModel model)
    {
      if (model == null)
        throw new ArgumentNullException("model");
      _model = model;
    }

    /// <summary>
    /// 封装组件
    /// </summary>
    public IEnumerable<IWritableAddress> GetAddresses()
    {
      var ret = new List<IWritableAddress>();
      // The flow block provider is built from three parts of the model: its own FlowBlockSettings
      // plus the pipeline settings and the display settings.
      ret.AddRange(new FlowBlockNormalAddressProvider(_model.FlowBlockSettings, _model.PipelineSettings, _model.DisplaySettings).GetAddresses());
      ret.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).GetAddresses());
      ret.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());
      return ret;
    }

    public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,
      Guid? UniqueId)
    {
      bool flag = false;
      List<AddressSearchResult> addressSearchResults = new List<AddressSearchResult>();
      // A null id or Guid.Empty counts as no id filter.
      if ((UniqueId.HasValue) && (UniqueId.Value != Guid.Empty))
      {
        if (_model.UniqueId != UniqueId)
        {
          return addressSearchResults;
        }
        else
          flag = true;
      }
      if (flag)
      {
        return addressSearchResults;
      }
      // ReSharper disable PossibleMultipleEnumeration
      addressSearchResults.AddRange(new FlowBlockNormalAddressProvider(_model.FlowBlockSettings, _model.PipelineSettings,
                                        _model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(PipelineLocationTable.FlowBlockSettings)));

      // Each sub-search gets parentLocation extended by its own tab frame. A result's location can
      // then be passed to ReplaceAddress and routed back to the same sub-settings.
      addressSearchResults.AddRange(new DynamicGraphAddressProvider(_model.DynamicGraphInfo).FindAddresses(options,
                                                                       parentLocation.AppendNew(PipelineLocationTable.DynamicGraphInfo)));
      addressSearchResults.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(options, parentLocation.AppendNew(PipelineLocationTable.DisplaySettings)));

      return addressSearchResults;
    }

    // ReSharper disable once ReturnTypeCanBeNotNullable
    public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      if (locatingContext == null)
        throw new ArgumentNullException("locatingContext");
      if (options == null)
        throw new ArgumentNullException("options");

      // options.Replace receives the IWritableAddress that PipelineLocationManager finds at the
      // context's location, and its result is returned unchanged.
      return options.Replace(new PipelineLocationManager(_model).GetData<IWritableAddress>(locatingContext));
    }
  }
}
