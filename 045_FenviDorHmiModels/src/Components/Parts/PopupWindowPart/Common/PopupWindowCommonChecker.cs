/*
 * Validates a popup window's common options and adds any errors to the rule context, each at a
 * location under parentLocation. It checks that a constant trigger window number refers to an
 * existing window, and it hands the title to TitleSettingChecker when a control bar with a title
 * is shown. It then checks every address that PopupWindowCommonAddressProvider reports for the
 * current settings.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common
{
  /// <summary>
  /// 弹出对话框组件的通用(Common)选项的错误检查器。
  /// </summary>
  public class PopupWindowCommonChecker : IChecker
  {
    private readonly IPopupWindowCommonModel _model;

    /// <summary>
    /// 用指定的 <see cref="IPopupWindowCommonModel"/> 模型对象初始化一个新的 <see cref="PopupWindowCommonChecker"/> 对象。
    /// </summary>
    /// <param name="model"><see cref="IPopupWindowCommonModel"/> 模型对象。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public PopupWindowCommonChecker([NotNull] IPopupWindowCommonModel model)
    {
      if (model == null) throw new ArgumentNullException("model");

      _model = model;
    }

    public void Check(IRuleContext ruleContext, Location parentLocation)
    {
      if (ruleContext == null) throw new ArgumentNullException("ruleContext");
      if (parentLocation == null) throw new ArgumentNullException("parentLocation");

      //如果是虚拟窗口并且使用常量窗口编号
      if (_model.WindowType == PopupWindowType.BitTrigger && !_model.IsUseVariableWindowID)
      {
        // Only a BitTrigger window with a constant number is looked up here; a variable window
        // number is an address, so the address checks below cover it instead.
        if (!ruleContext.Services.WindowService.Exists(_model.PopupWindowNumber))
        {
          //引用的窗口不存在
          ruleContext.AddErrorResult(WinowErrorMsg(), parentLocation.AppendNew(PopupWindowCommonLocationTable.Window));
        }
      }

      // 是否带窗口控制条
      if (_model.IsWithWindowControlBar)
      {
        // 是否显示标题
        if (_model.IsShowTitle)
        {
          new TitleSettingChecker(_model.Title).Check(ruleContext, parentLocation.AppendNew(PopupWindowCommonLocationTable.Title));
        }
      }

      // 地址
      var addressProvider = new PopupWindowCommonAddressProvider(_model);
      // The provider applies the same window type and flag conditions, so options that are
      // switched off produce no address errors.
      foreach (var result in addressProvider.GetAddresses(parentLocation))
      {
        AddressUtils.Check(result.Address, ruleContext, result.Location);
      }
    }

    /// <summary>
    /// Public and static, so the message can be built without a checker instance; the text is a
    /// resource lookup through StringParser.
    /// </summary>
    public static string WinowErrorMsg()
    {
      return StringParser.Parse("${res:引用的窗口不存在}");
    }
  }
}
