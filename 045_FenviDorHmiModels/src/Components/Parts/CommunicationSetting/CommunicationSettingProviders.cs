/*
 * Provides address enumeration, search and replacement, rule checking and location lookup for a
 * communication setting model. Each path reaches the nested visibility data only when
 * VisibilityType is Condition, and hands it to the matching graphics-visibility provider, checker
 * or location manager. Otherwise no addresses are reported, and a lookup of the
 * visibility-condition frame returns false. The checker reuses the address provider to validate
 * each address. The location table supplies the frames that the search, the checker and the
 * location manager use to build and resolve child locations.
 */
namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSetting
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Torvoto.Annotations;
  using FenviDor.Components;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Components.Graphicses;
  using FenviDor.Hmi.Components.Graphicses.CommunicationSetting;
  using FenviDor.Hmi.Locating;
  using FenviDor.Hmi.Models.Address;
  using FenviDor.Hmi.Models.Components.Graphicses.GraphicsVisibilityConditionSetting;
  using FenviDor.Hmi.Models.Locating;
  using FenviDor.Hmi.Models.Rule;
  using FenviDor.Hmi.Rule;
  using FenviDor.Hmi.SearchAndReplace.Address;
  using FenviDor.Locating;
  using FenviDor.Services.Fs;

  internal class CommunicationSettingAddressProvider : AddressProvider
  {
    private readonly ICommunicationSettingModel _model;

    public CommunicationSettingAddressProvider([NotNull] ICommunicationSettingModel model)
    {
      _model = model ?? throw new ArgumentNullException("model");
    }

    /// <summary>
    /// Visibility addresses count only under the Condition type; any other type yields an empty
    /// sequence even if VisibilityInfo holds addresses.
    /// </summary>
    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      if (this._model.VisibilityType == VisibilityType.Condition)
      {
        return new GraphicsVisibilityAddressProvider(this._model.VisibilityInfo).GetAddresses();
      }

      return Enumerable.Empty<IWritableAddress>();
    }

    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
    {
      var result = new List<AddressSearchResult>();
      if (this._model.VisibilityType == VisibilityType.Condition)
      {
        // Results are placed under a GraphicsVisibilityCondition frame appended to the parent, the
        // same frame that CommunicationSettingLocationManager resolves.
        result.AddRange(new GraphicsVisibilityAddressProvider(this._model.VisibilityInfo).FindAddresses(parentLocation.AppendNew(CommunicationSettingLocationTable.GraphicsVisibilityCondition), filter));
      }

      return result;
    }

    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      // Resolves the address at the locating context through the location manager, then hands it
      // to the replace options.
      return options.Replace(new CommunicationSettingLocationManager(_model).GetData<IWritableAddress>(locatingContext), null);
    }
  }

  public class CommunicationSettingChecker : IChecker
  {
    private readonly ICommunicationSettingModel _model;

    public CommunicationSettingChecker([NotNull] ICommunicationSettingModel model)
    {
      _model = model ?? throw new ArgumentNullException("model");
    }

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

      // Each search result carries its own location, so any address error is reported at that
      // address rather than at the part.
      foreach (var addressSearchResult in new CommunicationSettingAddressProvider(this._model).GetAddresses(parentLocation))
      {
        AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
      }

      // Under the Condition type, at least one of the logic, user level and user permission
      // controls must be on, or an error is added at the ConditionOfDisplay location. The
      // visibility condition itself is then checked under its own frame.
      if (this._model.VisibilityType == VisibilityType.Condition)
      {
        if (!this._model.VisibilityInfo.IsControlLogic
          && !this._model.VisibilityInfo.IsControlUserLevel
          && !this._model.VisibilityInfo.IsControlUserPermission)
        {
          ruleContext.AddErrorResult(GetAtLeastOneContorlConditionError(), parentLocation.AppendNew(CommunicationSettingLocationTable.ConditionOfDisplay));
        }

        new GraphiceVisibibiltyConditionCheker(this._model.VisibilityInfo).Check(ruleContext, parentLocation.AppendNew(CommunicationSettingLocationTable.GraphicsVisibilityCondition));
      }
    }

    public static string GetAtLeastOneContorlConditionError()
    {
      return StringParser.Parse("${res:请至少选择一种控制条件。}");
    }
  }

  public class CommunicationSettingLocationManager : LocationManager
  {
    private readonly ICommunicationSettingModel _model;

    public CommunicationSettingLocationManager([NotNull] ICommunicationSettingModel model)
    {
      _model = model ?? throw new ArgumentNullException("model");
    }
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      // Consumes one identity frame; the rest of the context is passed on to the visibility
      // location manager.
      var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

      if (locationFrame == CommunicationSettingLocationTable.GraphicsVisibilityCondition)
      {
        if (_model.VisibilityType == VisibilityType.Condition)
        {
          var locationManager = new GraphicsVisibilityLocationManager(_model.VisibilityInfo);

          return locationManager.TryGetData(locatingContext, getData);
        }

        //可能不存在的操作，返回false。
        return false;
      }

      // Any frame other than GraphicsVisibilityCondition is treated as unknown and throws.
      throw new NotRecognizedLocationFrameException(locationFrame);
    }
  }

  public class CommunicationSettingLocationTable
  {

    /// <summary>
    /// Each access builds a new frame instance.
    /// </summary>
    [NotNull]
    public static IdentityLocationFrame GraphicsVisibilityCondition => new IdentityLocationFrame("GraphicsVisibilityCondition");

    [NotNull]
    public static IdentityLocationFrame ConditionOfDisplay => new IdentityLocationFrame("ConditionOfDisplay");
  }
}
