/*
 * Validates a global configuration model and reports each problem to a rule context as an error
 * tied to a location under the given parent. Window and macro references are checked in two steps:
 * first for an empty Guid, then for existence through the context's services. Optional references
 * are checked only when their feature is enabled. Address checks are delegated:
 * GlobalConfigAddressProvider supplies the active addresses with their locations, and AddressUtils
 * checks each one. The static message properties parse resource strings on each read.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models.Configurations.GlobalConfig
{
  public class GlobalConfigChecker
  {
    private readonly IGlobalConfigModel _model;

    public GlobalConfigChecker([NotNull] IGlobalConfigModel model)
    {
      if (model == null) throw new ArgumentNullException("model");
      _model = model;
    }

    /// <summary>
    /// The empty and not-exist checks exclude each other, so a reference yields at most one error;
    /// for example, an empty InitWindow reports InitWindowEmpty and skips the window service
    /// lookup.
    /// </summary>
    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      if (_model.InitWindow == Guid.Empty)
        ruleContext.AddErrorResult(InitWindowEmpty, parentLocation.AppendNew(GlobalConfigLocationTable.InitWindow));
      else if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, _model.InitWindow))
        ruleContext.AddErrorResult(InitWindowNotExsit, parentLocation.AppendNew(GlobalConfigLocationTable.InitWindow));

      // With the initial macro disabled, its Guid is not checked at all, even when it is empty or
      // dangling.
      if (_model.InitMacroIsEnabled)
      {
        if (_model.InitMacro == Guid.Empty)
          ruleContext.AddErrorResult(InitMacroEmpty, parentLocation.AppendNew(GlobalConfigLocationTable.InitMacro));
        else if (!ruleContext.Services.MacroService.Exists(_model.InitMacro))
          ruleContext.AddErrorResult(InitMacroNotExsit, parentLocation.AppendNew(GlobalConfigLocationTable.InitMacro));
      }

      if (_model.HomeWindowId == Guid.Empty)
        ruleContext.AddErrorResult(HomeWindowEmpty, parentLocation.AppendNew(GlobalConfigLocationTable.HomeWindowId));
      else if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, _model.HomeWindowId))
        ruleContext.AddErrorResult(HomeWindowNotExsit, parentLocation.AppendNew(GlobalConfigLocationTable.HomeWindowId));

      if (_model.ScreensaverIsEnabled)
      {
        if (_model.ScreensaverWindow == Guid.Empty)
          ruleContext.AddErrorResult(ScreensaverWindowEmpty, parentLocation.AppendNew(GlobalConfigLocationTable.ScreensaverWindow));
        else if (!ruleContext.Services.WindowService.Exists(WindowType.Basic, _model.ScreensaverWindow))
          ruleContext.AddErrorResult(ScreensaverWindowNotExsit, parentLocation.AppendNew(GlobalConfigLocationTable.ScreensaverWindow));
      }

      // Each result pairs an address with its location, so errors point at the ClockAddress,
      // BuzzerAddress or SoundRegAddress frame under parentLocation.
      var addressSearchResults = new GlobalConfigAddressProvider(_model).GetAddresses(parentLocation);

      foreach (var addressSearchResult in addressSearchResults)
      {
        AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
      }
    }

    /// <summary>
    /// Messages are parsed again on every access, so they follow the resource strings in effect at
    /// the time of the call.
    /// </summary>
    public static string InitWindowEmpty
    {
      get { return StringParser.Parse("${res:GlobalConfigInfo.InitWindow.GuidEmpty}"); }
    }

    public static string InitWindowNotExsit
    {
      get { return StringParser.Parse("${res:GlobalConfigInfo.InitWindow.WindowNotExsit}"); }
    }

    public static string HomeWindowEmpty
    {
      get { return StringParser.Parse("${res:GlobalConfigInfo.HomeWindow.GuidEmpty}"); }
    }

    public static string HomeWindowNotExsit
    {
      get { return StringParser.Parse("${res:GlobalConfigInfo.HomeWindow.WindowNotExsit}"); }
    }

    public static string InitMacroEmpty
    {
      get { return StringParser.Parse("${res:FenviDor.HMI.ExtendedPropertyAction.MacroWarning}"); }
    }

    public static string InitMacroNotExsit
    {
      get { return StringParser.Parse("${res:引用的宏不存在。}"); }
    }

    public static string ScreensaverWindowEmpty
    {
      get { return StringParser.Parse("${res:ScreenSaverWindowEmpty}"); }
    }

    public static string ScreensaverWindowNotExsit
    {
      get { return StringParser.Parse("${res:ScreenSaverWindowNotExisit}"); }
    }
  }
}
