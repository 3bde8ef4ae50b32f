/*
 * Resolves a location path below a popup window's common options back to the object it names,
 * taking one identity frame from the locating context per call. A frame is honoured only while the
 * option it names is active, using the same conditions as PopupWindowCommonAddressProvider and
 * PopupWindowCommonChecker; otherwise the call yields false. Address frames either hand the
 * address itself to getData when the path ends, or pass the rest of the path to
 * AddressLocationManager. The Window and Title frames always end the path. A frame that is not in
 * PopupWindowCommonLocationTable raises NotRecognizedLocationFrameException.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
  /// <summary>
  /// 弹出对话框组件的通用(Common)选项的定位管理器。
  /// </summary>
  public class PopupWindowCommonLocationManager : LocationManager//LocationManager定位管理器的基类
  {
    private readonly IPopupWindowCommonModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowCommonModel"/> 模型对象初始化一个新的 <see cref="PopupWindowCommonLocationManager"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowCommonModel"/> 模型对象。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowCommonLocationManager([NotNull] IPopupWindowCommonModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      if (locatingContext == null) throw new ArgumentNullException("locatingContext");

      // Consumes the frame, so the HasFrame checks below see only what lies after it.
      var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

      #region 通用(Common)选项节点
      if (identityLocationFrame == PopupWindowCommonLocationTable.SizeAddress)
      {
        // 是否允许操作者改变大小
        if (_model.IsCanChangeSize)
        {
          // 大小地址
          if (!locatingContext.HasFrame)
          {
            // The path ends at the size address. The address is handed over when a callback is
            // given, and true reports the path as valid even without one.
            if (getData != null)
              getData(_model.SizeAddress);
            return true;
          }

          // Further frames point inside the address, so resolution continues in
          // AddressLocationManager with the remaining context.
          return new AddressLocationManager(_model.SizeAddress).TryGetData(locatingContext, getData);
        }
        // Returned when resizing is off, so a stored location pointing to SizeAddress stops
        // resolving once that option is disabled.
        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.TriggerBit)
      {
        //窗口类型
        if (_model.WindowType == PopupWindowType.BitTrigger)
        {
          // 触发位
          if (!locatingContext.HasFrame)
          {
            if (getData != null)
              getData(_model.TriggerBit);
            return true;
          }

          return new AddressLocationManager(_model.TriggerBit).TryGetData(locatingContext, getData);
        }
        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.VariableWindowID)
      {
        // 窗口类型
        if (_model.WindowType == PopupWindowType.BitTrigger)
        {
          // 如果编号来源于虚拟字
          if (_model.IsUseVariableWindowID)
          {
            // 窗口编号
            if (!locatingContext.HasFrame)
            {
              if (getData != null)
                getData(_model.VariableWindowID);
              return true;
            }

            return new AddressLocationManager(_model.VariableWindowID).TryGetData(locatingContext, getData);
          }
        }
        // Example: a BitTrigger window that uses a constant number returns false here, while the
        // Window frame below returns true and yields PopupWindowNumber.
        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.PopupWindowID)
      {
        //窗口类型
        if (_model.WindowType == PopupWindowType.WordSetting)
        {
          // 窗口编号
          if (!locatingContext.HasFrame)
          {
            if (getData != null)
              getData(_model.PopupWindowID);
            return true;
          }

          return new AddressLocationManager(_model.PopupWindowID).TryGetData(locatingContext, getData);
        }

        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.PositionAddress)
      {
        // 是否允许操作者改变位置
        if (_model.IsCanChangePosition)
        {
          // 位置地址
          if (!locatingContext.HasFrame)
          {
            if (getData != null)
              getData(_model.PositionAddress);
            return true;
          }

          return new AddressLocationManager(_model.PositionAddress).TryGetData(locatingContext, getData);//目标对象数据
        }

        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.Window)
      {
        //窗口类型
        if (_model.WindowType == PopupWindowType.BitTrigger)
        {
          // 如果编号不来源于虚拟字
          if (!_model.IsUseVariableWindowID)
          {
            // Yields the window number itself, not an address; this frame is the location that
            // PopupWindowCommonChecker attaches to a missing-window error.
            if (getData != null)
              getData(_model.PopupWindowNumber);
            return true;
          }
        }

        return false;
      }

      if (identityLocationFrame == PopupWindowCommonLocationTable.Title)
      {
        // 是否带窗口控制条
        if (_model.IsWithWindowControlBar)
        {
          // 是否显示标题
          if (_model.IsShowTitle)
          {
            // Yields the title model, which is the location used for TitleSettingChecker results;
            // any frames left in the context are not examined.
            if (getData != null)
              getData(_model.Title);
            return true;
          }
        }

        return false;
      }

      // Reached only for a frame that none of the seven entries above matches.
      throw new NotRecognizedLocationFrameException(identityLocationFrame);
      #endregion
    }
  }
}
