/*
 * Resolves a location path inside the global configuration model by taking the first identity
 * frame off the context and deciding whether that part currently exists. Window and macro frames
 * end the path and only report existence. Address frames either hand the address itself to the
 * callback or pass the remaining frames on to an AddressLocationManager. The conditions mirror
 * GlobalConfigAddressProvider, so locations it produces resolve here.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
  public class GlobalConfigLocationManager : LocationManager
  {
    private readonly IGlobalConfigModel _model;

    public GlobalConfigLocationManager([NotNull] IGlobalConfigModel model)
    {
      if (model == null) throw new ArgumentNullException("model");
      _model = model;
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      // Every call consumes one frame; an unrecognised frame throws
      // NotRecognizedLocationFrameException rather than returning false.
      var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

      // The initial and home windows are always present, while the macro and screensaver frames
      // report whether their feature is enabled.
      if (locationFrame == GlobalConfigLocationTable.InitWindow)
        return true;

      if (locationFrame == GlobalConfigLocationTable.InitMacro)
      {
        return _model.InitMacroIsEnabled;
      }

      if (locationFrame == GlobalConfigLocationTable.HomeWindowId)
        return true;

      if (locationFrame == GlobalConfigLocationTable.ScreensaverWindow)
      {
        return _model.ScreensaverIsEnabled;
      }

      if (locationFrame == GlobalConfigLocationTable.ClockAddress)
      {
        if (_model.ClockSource == ClockSourceType.ExternalDevice)
        {
          // With no frames left, the path ends at the address itself, which is given to getData
          // when a callback is supplied; further frames address a part inside it.
          if (!locatingContext.HasFrame)
          {
            if (getData != null) getData(_model.ClockAddress);
            return true;
          }
          return new AddressLocationManager(_model.ClockAddress).TryGetData(locatingContext, getData);
        }
        return false;
      }

      if (locationFrame == GlobalConfigLocationTable.BuzzerAddress)
      {
        if (_model.BuzzerIsEnabled && _model.IsBuzzerReg)
        {
          if (!locatingContext.HasFrame)
          {
            if (getData != null) getData(_model.BuzzerRegAddress);
            return true;
          }
          return new AddressLocationManager(_model.BuzzerRegAddress).TryGetData(locatingContext, getData);
        }
        return false;
      }

      if (locationFrame == GlobalConfigLocationTable.SoundRegAddress)
      {
        if (_model.SoundIsEnabled && _model.IsSoundReg)
        {
          if (!locatingContext.HasFrame)
          {
            if (getData != null) getData(_model.SoundRegAddress);
            return true;
          }
          return new AddressLocationManager(_model.SoundRegAddress).TryGetData(locatingContext, getData);
        }
        return false;
      }
      throw new NotRecognizedLocationFrameException(locationFrame);
    }
  }
}
