namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using FenviDor.Components.Common.Condition;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using Models.Common;
  using FenviDor.Hmi.ConditionControl;

  /// <summary>
  /// 条件控制数据。
  /// </summary>
  [Serializable]
  public partial class ConditionControlData : ReversableBusinessBase<ConditionControlData>, IConditionControlData
  {
    /// <summary>
    /// 使用指定的数据传输对象初始化 <see cref="ConditionControlData" /> 类的新实例。
    /// </summary>
    /// <param name="controlDto">数据传输对象。</param>
    public ConditionControlData(ConditionControlDto controlDto)
    {
      using (BypassPropertyChecks)
      {
        EffectiveType = controlDto.EffectiveType.FromDto();

        // The effective condition is built only for Condition. For other types any stored
        // condition is ignored and the property stays null.
        if (controlDto.EffectiveType == EffectiveTypeDto.Condition)
          EffectiveCondition = new EffectiveConditionData(controlDto.EffectiveCondition);
      }
    }

    /// <summary>
    /// 将当前对象的数据保存到数据传输对象。
    /// </summary>
    /// <returns>数据传输对象。</returns>
    public ConditionControlDto SaveTo()
    {
      var dto = new ConditionControlDto
      {
        EffectiveType = EffectiveType.ToDto()
      };

      // A Condition with no condition object is saved as an empty default DTO, so that loading
      // it back has data to construct from.
      if (EffectiveType == EffectiveType.Condition)
        dto.EffectiveCondition = EffectiveCondition == null ? new EffectiveConditionDto() : EffectiveCondition.SaveTo();

      return dto;
    }
  }
}
