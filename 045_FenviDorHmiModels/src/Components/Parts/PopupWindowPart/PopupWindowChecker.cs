/*
 * Validates a popup window component by running the common options checker and then the display
 * settings checker, each under its own tab frame. Every error reported is therefore located
 * beneath CommonInfo or DisplaySettings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 弹出对话框组件的错误检查器。
  /// </summary>
  public class PopupWindowChecker : IChecker
  {
    private readonly IPopupWindowModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowModel"/> 模型对象初始化一个新的 <see cref="PopupWindowChecker"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowModel"/> 模型。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowChecker([NotNull] IPopupWindowModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      if (ruleContext == null) throw new ArgumentNullException("ruleContext");
      if (parentLocation == null) throw new ArgumentNullException("parentLocation");

      // The common checker reports problems through ruleContext.AddErrorResult, so an error in the
      // common options does not stop the display settings check from running.
      new PopupWindowCommonChecker(_model.CommonInfo).Check(ruleContext, parentLocation.AppendNew(PopupWindowLocationTable.CommonInfo));

      new DisplaySettingsWithConditionChecker(_model.DisplaySettings).Check(ruleContext, parentLocation.AppendNew(PopupWindowLocationTable.DisplaySettings));
    }
  }
}
