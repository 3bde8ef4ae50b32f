/*
 * Resolves a popup window location path by reading its first frame as a tab frame and handing the
 * rest of the context to the location manager of the matching option group. CanLocate answers
 * through IsLoactionValid on this manager.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 弹出对话框组件的定位管理器。
  /// </summary>
  public class PopupWindowLocationManager : LocationManager, ILocationChecker
  {
    private readonly IPopupWindowModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowModel"/> 模型对象初始化一个新的 <see cref="PopupWindowLocationManager"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowModel"/> 模型对象。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowLocationManager([NotNull] IPopupWindowModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      if (locatingContext == null) throw new ArgumentNullException("locatingContext");

      // The as cast turns a frame of any other type into null, which matches neither tab frame.
      var dequeue = locatingContext.Dequeue() as TabItemLocationFrame;

      if (dequeue == PopupWindowLocationTable.CommonInfo)
      {
        // The child manager consumes the next frame, such as TriggerBit, from the same context.
        return new PopupWindowCommonLocationManager(_model.CommonInfo).TryGetData(locatingContext, getData);
      }

      if (dequeue == PopupWindowLocationTable.DisplaySettings)
      {
        return new DisplaySettingsWithConditionLocationManager(_model.DisplaySettings).TryGetData(locatingContext, getData);
      }

      // Any other first frame is not a location inside this component.
      throw new NotRecognizedLocationFrameException(dequeue);
    }

    #region ILocationChecker 成员
    public bool CanLocate(LocatingContext locatingContext)
    {
      return this.IsLoactionValid(locatingContext);
    }
    #endregion
  }
}
