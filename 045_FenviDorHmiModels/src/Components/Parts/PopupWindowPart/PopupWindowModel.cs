/*
 * Holds a popup window component as two option groups, common settings and conditional display
 * settings, and converts it to and from PopupWindowInfoDto. Load builds a new model and fills it
 * through LoadCore. Save writes into a DTO supplied by the caller, creating any missing child
 * DTOs, and returns that same DTO. The explicit interface members expose the two groups through
 * the read-only model interfaces used by the checkers, address providers and location managers.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Components.Parts;
using FenviDor.Components.Parts.PopupWindowPart;

namespace FenviDor.Hmi.Models.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 弹出对话框组件模型。
  /// </summary>
  [Serializable]//序列化
  public class PopupWindowModel : ComponentBaseModel, IPopupWindowModel//ComponentBaseModel组件的基类，IPopupWindowModel弹出对话框组件的接口
  {
    #region GraphicType
    /// <summary>
    /// 获取控件类型。
    /// </summary>
    public override GraphicType GraphicType
    {
      get
      {
        return GraphicTypes.PopupWindow;
      }
    }
    #endregion

    #region Position
    /// <summary>
    /// 获取图形控件组件的 <see cref="IGraphicPosition"/> 对象。
    /// </summary>
    public override IGraphicPosition Position
    {
      get
      {
        // The component's position is stored in the display settings, so DisplaySettings must be
        // set before this property is read.
        return DisplaySettings.Position;
      }
    }
    #endregion

    #region CommonInfo
    /// <summary>
    /// 通用(Common)选项。
    /// </summary>
    public PopupWindowCommonModel CommonInfo { get; set; }
    #endregion

    #region DisplaySettings
    /// <summary>
    /// 显示(Display)选项。
    /// </summary>
    public DisplaySettingsWithConditionModel DisplaySettings { get; set; }
    #endregion

    #region IPopupWindowModel 成员
    /// <summary>
    /// Returns the same object as the public property, only typed as the interface.
    /// </summary>
    IPopupWindowCommonModel IPopupWindowModel.CommonInfo
    {
      get { return CommonInfo; }
    }

    IDisplaySettingsWithConditionModel IPopupWindowModel.DisplaySettings
    {
      get { return DisplaySettings; }
    }
    #endregion

    /// <summary>
    /// 用指定的 <see cref="PopupWindowInfoDto"/> 对象加载弹出对话框组件模型。
    /// </summary>
    /// <param name="popupWindowInfoDto"><see cref="PopupWindowInfoDto"/> 对象。</param>
    /// <returns>弹出对话框组件模型。</returns>
    [NotNull]
    public static PopupWindowModel Load([NotNull] PopupWindowInfoDto popupWindowInfoDto)//读取
    {
      if (popupWindowInfoDto == null) throw new ArgumentNullException("popupWindowInfoDto");

      var popupWindowModel = new PopupWindowModel();

      popupWindowModel.LoadCore(popupWindowInfoDto);

      return popupWindowModel;
    }

    private void LoadCore([NotNull] PopupWindowInfoDto popupWindowInfoDto)
    {
      // A missing child DTO leaves the matching group null instead of creating an empty one.
      if (popupWindowInfoDto.CommonInfo != null)
      {
        CommonInfo = PopupWindowCommonModel.Load(popupWindowInfoDto.CommonInfo);
      }
      if (popupWindowInfoDto.DisplaySettings != null)
      {
        DisplaySettings = DisplaySettingsWithConditionModel.Load(popupWindowInfoDto.DisplaySettings);
      }
      base.LoadCore(popupWindowInfoDto);
    }

    /// <summary>
    /// 用指定的 <see cref="PopupWindowInfoDto"/> 对象保存弹出对话框组件模型。
    /// </summary>
    /// <param name="popupWindowInfoDto"><see cref="PopupWindowInfoDto"/> 对象。</param>
    public PopupWindowInfoDto Save(PopupWindowInfoDto popupWindowInfoDto)//保存
    {
      if (popupWindowInfoDto == null) throw new ArgumentNullException("popupWindowInfoDto");

      if (CommonInfo != null)
      {
        // An existing child DTO is written into rather than replaced, so any of its values that
        // the child Save does not set are kept.
        if (popupWindowInfoDto.CommonInfo == null)
          popupWindowInfoDto.CommonInfo = new PopupWindowCommonInfoDto();

        CommonInfo.Save(popupWindowInfoDto.CommonInfo);
      }

      if (DisplaySettings != null)
      {
        if (popupWindowInfoDto.DisplaySettings == null)
          popupWindowInfoDto.DisplaySettings = new DisplaySettingsWithConditionInfoDto();

        DisplaySettings.Save(popupWindowInfoDto.DisplaySettings);
      }
      // The base class writes its own fields into the same DTO after the option groups.
      base.Save(popupWindowInfoDto);

      // Returns the argument itself, not a copy.
      return popupWindowInfoDto;
    }
  }
}
