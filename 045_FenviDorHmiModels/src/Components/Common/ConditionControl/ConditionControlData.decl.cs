/*
 * Declares the two registered properties of ConditionControlData: the effective type and the
 * optional EffectiveCondition child. The DTO constructor and SaveTo in the other part of this
 * partial class fill and read these properties, and EffectiveCondition is only loaded when the
 * type is Condition.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System.Linq.Expressions;
  using Csla;
  using Torvoto.Annotations;
  using FenviDor.Components.Common.Condition;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.ConditionControl;

  /// <summary>
  /// 条件控制数据。
  /// </summary>
  public partial class ConditionControlData : IConditionControlData
  {
    /// <summary>
    /// 注册 <see cref="EffectiveType"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<EffectiveType> EffectiveTypeProperty = RegisterProperty<EffectiveType>(c => c.EffectiveType);
    /// <summary>
    /// 获取或设置条件控制的有效类型。
    /// </summary>
    public EffectiveType EffectiveType
    {
      get { return GetProperty(EffectiveTypeProperty); }
      set { SetProperty(EffectiveTypeProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="EffectiveCondition"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<EffectiveConditionData> EffectiveConditionProperty = RegisterProperty<EffectiveConditionData>(
      c => c.EffectiveCondition, RelationshipTypes.Child);
    /// <summary>
    /// 获取或设置激活条件。
    /// </summary>
    [CanBeNull]
    public EffectiveConditionData EffectiveCondition
    {
      // Holds null after loading from a DTO whose effective type is not Condition.
      get { return GetProperty(EffectiveConditionProperty); }
      set { SetProperty(EffectiveConditionProperty, value); }
    }

    /// <summary>
    /// The interface returns the same child, which may be null.
    /// </summary>
    IEffectiveConditionData IConditionControlData.EffectiveCondition => EffectiveCondition;
  }
}
