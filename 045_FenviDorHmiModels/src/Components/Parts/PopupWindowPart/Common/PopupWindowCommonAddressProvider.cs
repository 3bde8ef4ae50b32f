/*
 * Lists and searches the PLC addresses used by a popup window's common options. Which addresses
 * are included depends on the model's window type and on its position and size flags. GetAddresses
 * and FindAddressesCore apply the same conditions in the same order, and FindAddressesCore tags
 * each result with a location frame from PopupWindowCommonLocationTable placed under the given
 * parent. ReplaceAddressCore turns such a location back into its address through
 * PopupWindowCommonLocationManager, which checks every frame against these same conditions. A
 * change to one condition therefore has to be made in all three places.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
  /// <summary>
  /// 弹出对话框组件的通用(Common)选项的地址提供器。
  /// </summary>
  internal class PopupWindowCommonAddressProvider : AddressProvider
  {
    /// <summary>
    /// The model is read on every call, so results follow its current settings rather than the
    /// settings it had when the provider was built.
    /// </summary>
    private readonly IPopupWindowCommonModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowCommonModel"/> 模型对象初始化一个新的 <see cref="PopupWindowCommonAddressProvider"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowCommonModel"/> 模型对象。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowCommonAddressProvider([NotNull] IPopupWindowCommonModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      #region 检查地址
      // Example: a WordSetting window that allows moving but not resizing yields PopupWindowID,
      // then PositionAddress. A BitTrigger window with a variable ID and both flags set yields
      // TriggerBit, VariableWindowID, PositionAddress and SizeAddress. A window type that is
      // neither of these two values adds no window address.
      var addresses = new List<IWritableAddress>();

      //窗口类型
      if (_model.WindowType == PopupWindowType.BitTrigger)
      {
        // 触发位
        addresses.Add(_model.TriggerBit);

        //如果编号来源于虚拟字
        if(_model.IsUseVariableWindowID)
        {
          // 窗口编号
          addresses.Add(_model.VariableWindowID);
        }
      }

      //窗口类型
      if (_model.WindowType == PopupWindowType.WordSetting)
      {
        // 窗口编号
        addresses.Add(_model.PopupWindowID);
      }

      //是否允许操作者改变位置
      if (_model.IsCanChangePosition)
      {
        // 位置地址
        addresses.Add(_model.PositionAddress);
      }

      //是否允许操作者改变大小
      if (_model.IsCanChangeSize)
      {
        // 大小地址
        addresses.Add(_model.SizeAddress);
      }
      #endregion

      return addresses;//返回
    }

    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
    {
      #region 查找地址
      // Each address is passed to AddressUtils.FindAddress with its own child location, so every
      // result records which option it came from.
      List<AddressSearchResult> results = new List<AddressSearchResult>();

      //窗口类型
      if (_model.WindowType == PopupWindowType.BitTrigger)
      {
        // 触发位
        results.AddRange(AddressUtils.FindAddress(
                     _model.TriggerBit,
                     parentLocation.AppendNew(PopupWindowCommonLocationTable.TriggerBit),
                     filter));

        //如果编号来源于虚拟字
        if (_model.IsUseVariableWindowID)
        {
          // 窗口编号
          results.AddRange(AddressUtils.FindAddress(
            _model.VariableWindowID,
            parentLocation.AppendNew(PopupWindowCommonLocationTable.VariableWindowID),
            filter));
        }
      }

      //窗口类型
      if (_model.WindowType == PopupWindowType.WordSetting)
      {
        // 窗口编号
        results.AddRange(AddressUtils.FindAddress(
          _model.PopupWindowID,
          parentLocation.AppendNew(PopupWindowCommonLocationTable.PopupWindowID),
          filter));
      }

      //是否允许操作者改变位置
      if (_model.IsCanChangePosition)
      {
        // 位置地址
        results.AddRange(AddressUtils.FindAddress(
          _model.PositionAddress,
          parentLocation.AppendNew(PopupWindowCommonLocationTable.PositionAddress),
          filter));
      }

      //是否允许操作者改变大小
      if (_model.IsCanChangeSize)
      {
        // 大小地址
        results.AddRange(AddressUtils.FindAddress(
          _model.SizeAddress,
          parentLocation.AppendNew(PopupWindowCommonLocationTable.SizeAddress),
        filter));
      }
      #endregion

      return results;
    }

    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      // The locating context is expected to point at one of the frames appended in
      // FindAddressesCore; the manager returns false for a frame whose option is switched off.
      var address = new PopupWindowCommonLocationManager(_model).GetData<IWritableAddress>(locatingContext);

      return options.Replace(address);
    }
  }
}
