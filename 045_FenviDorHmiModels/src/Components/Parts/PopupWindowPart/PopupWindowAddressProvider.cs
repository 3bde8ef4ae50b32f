/*
 * Gathers the addresses of a whole popup window component from its two option groups, the common
 * options and the conditional display settings. GetAddresses joins the lists from both providers.
 * FindAddress searches both groups under the CommonInfo and DisplaySettings tab frames.
 * ReplaceAddress resolves a location through PopupWindowLocationManager, which reads those tab
 * frames first, and then replaces the address it finds.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 弹出对话框组件的地址提供器。
  /// </summary>
  public class PopupWindowAddressProvider : IComponentAddressProvider
  {
    private readonly IPopupWindowModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowModel"/> 模型对象初始化一个新的 <see cref="PopupWindowAddressProvider"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowModel"/> 模型对象。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowAddressProvider([NotNull] IPopupWindowModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    public IEnumerable<IWritableAddress> GetAddresses()
    {
      var addresses = new List<IWritableAddress>();

      // Common addresses come first, followed by the display condition addresses.
      addresses.AddRange(new PopupWindowCommonAddressProvider(_model.CommonInfo).GetAddresses());
      addresses.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).GetAddresses());

      return addresses;
    }

    public IEnumerable<AddressSearchResult> FindAddress(AddressSearchOptions options, Location parentLocation,Guid? UniqueId)
    {
      #region UniqueId Address过滤方式
      bool bFlag = false;
      List<AddressSearchResult> results = new List<AddressSearchResult>();
      if (UniqueId.HasValue)
      {
        if (UniqueId != Guid.Empty)
        {
          var modelUniqueId = _model.UniqueId;
          var searchUniqueId = UniqueId.Value;

          if (modelUniqueId != searchUniqueId)
            return results;
          else
            bFlag = true;
        }
      }
      if (bFlag) return results;
      #endregion
      List<AddressSearchResult> results1 = new List<AddressSearchResult>();

      // Each group is searched under its own tab frame, so result locations start with CommonInfo
      // or DisplaySettings and can later be passed to ReplaceAddress.
      results1.AddRange(
          new PopupWindowCommonAddressProvider(_model.CommonInfo).FindAddresses(
              options, 
              parentLocation.AppendNew(PopupWindowLocationTable.CommonInfo))
          );

      // The display settings search uses the same options, so one search covers both tabs.
      results1.AddRange(new DisplayConditionAddressProvider(_model.DisplaySettings).FindAddresses(
              options, 
              parentLocation.AppendNew(PopupWindowLocationTable.DisplaySettings)));

      return results1;

    }

    public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      // The context must start with a CommonInfo or DisplaySettings tab frame, in the form
      // produced by FindAddress.
      var address = new PopupWindowLocationManager(_model).GetData<IWritableAddress>(locatingContext);

      return options.Replace(address);
    }
  }
}
