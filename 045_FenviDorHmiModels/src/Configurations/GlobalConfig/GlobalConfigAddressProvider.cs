/*
 * Lists and locates the writable addresses held by a global configuration model, but only those
 * its current settings make active. The clock address counts when the clock source is an external
 * device, and the buzzer and sound register addresses count when each feature is enabled and set
 * to register mode. Search results are tagged with frames from GlobalConfigLocationTable, and
 * replacement resolves a location back to an address through GlobalConfigLocationManager, so the
 * three classes must share the same frames and conditions.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
  public class GlobalConfigAddressProvider : AddressProvider
  {
    private readonly IGlobalConfigModel _model;

    public GlobalConfigAddressProvider([NotNull] IGlobalConfigModel model)
    {
      if (model == null) throw new ArgumentNullException("model");
      _model = model;
    }

    /// <summary>
    /// Evaluated lazily: the model's flags are read when the sequence is enumerated, not when this
    /// method is called, so a model changed in between yields the new set.
    /// </summary>
    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      if (_model.ClockSource == ClockSourceType.ExternalDevice)
        yield return _model.ClockAddress;

      if (_model.BuzzerIsEnabled && _model.IsBuzzerReg)
        yield return _model.BuzzerRegAddress;

      if (_model.SoundIsEnabled && _model.IsSoundReg)
        yield return _model.SoundRegAddress;
    }

    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
    {
      if (_model.ClockSource == ClockSourceType.ExternalDevice)
        foreach (var searchResult in AddressUtils.FindAddress(_model.ClockAddress, parentLocation.AppendNew(GlobalConfigLocationTable.ClockAddress), filter))
          yield return searchResult;

      if (_model.BuzzerIsEnabled && _model.IsBuzzerReg)
        foreach (var searchResult in AddressUtils.FindAddress(_model.BuzzerRegAddress, parentLocation.AppendNew(GlobalConfigLocationTable.BuzzerAddress), filter))
          yield return searchResult;
      
      if (_model.SoundIsEnabled && _model.IsSoundReg)
        foreach (var searchResult in AddressUtils.FindAddress(_model.SoundRegAddress, parentLocation.AppendNew(GlobalConfigLocationTable.SoundRegAddress), filter))
          yield return searchResult;
    }

    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      return options.Replace(new GlobalConfigLocationManager(_model).GetData<IWritableAddress>(locatingContext));
    }
  }
}
