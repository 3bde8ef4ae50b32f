/*
 * Holds three optional sub-conditions (user level, user permission and logic control), each paired
 * with a flag that says whether it is active. The DTO constructor copies every flag but builds a
 * child object only when its flag is set. A disabled sub-condition therefore stays null even if
 * the DTO carried data for it. SaveTo writes all three flags and writes a child DTO only for
 * enabled sub-conditions. If a sub-condition is enabled but its object is null, SaveTo writes an
 * empty default DTO in its place. After a save and reload the flags are unchanged, and the data of
 * disabled sub-conditions is dropped.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using System.Linq.Expressions;
  using Csla;
  using Torvoto.Annotations;
  using FenviDor.Components.Common.Condition;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.Models.Common;

  /// <summary>
  /// 激活条件数据。
  /// </summary>
  [Serializable]
  public class EffectiveConditionData : ReversableBusinessBase<EffectiveConditionData>, IEffectiveConditionData
  {
    /// <summary>
    /// 注册 <see cref="IsUserLevel"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<bool> IsUserLevelProperty = RegisterProperty<bool>(c => c.IsUserLevel);
    /// <summary>
    /// 获取或设置是否激活用户等级条件。
    /// </summary>
    public bool IsUserLevel
    {
      // This flag decides whether UserLevelCondition is read from and written to the DTO; changing
      // it does not create or clear the child object.
      get { return GetProperty(IsUserLevelProperty); }
      set { SetProperty(IsUserLevelProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="UserLevelCondition"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<UserLevelConditionData> UserLevelConditionProperty = RegisterProperty<UserLevelConditionData>(
      c => c.UserLevelCondition, RelationshipTypes.Child);
    /// <summary>
    /// 获取或设置用户等级条件。
    /// </summary>
    [CanBeNull]
    public UserLevelConditionData UserLevelCondition
    {
      // Stays null when IsUserLevel was false at load time, and it is still null after the flag is
      // later set to true until a child is assigned.
      get { return GetProperty(UserLevelConditionProperty); }
      set { SetProperty(UserLevelConditionProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="IsUserPermission"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<bool> IsUserPermissionProperty = RegisterProperty<bool>(c => c.IsUserPermission);
    /// <summary>
    /// 获取或设置是否激活用户账号条件。
    /// </summary>
    public bool IsUserPermission
    {
      // Controls loading and saving of UserPermissionCondition in the same way that IsUserLevel
      // controls UserLevelCondition.
      get { return GetProperty(IsUserPermissionProperty); }
      set { SetProperty(IsUserPermissionProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="UserPermissionCondition"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<UserPermissionConditionData> UserPermissionConditionProperty = RegisterProperty<UserPermissionConditionData>(
      c => c.UserPermissionCondition, RelationshipTypes.Child);
    /// <summary>
    /// 获取或设置用户账号条件。
    /// </summary>
    [CanBeNull]
    public UserPermissionConditionData UserPermissionCondition
    {
      get { return GetProperty(UserPermissionConditionProperty); }
      set { SetProperty(UserPermissionConditionProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="IsLogicControl"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<bool> IsLogicControlProperty = RegisterProperty<bool>(c => c.IsLogicControl);
    /// <summary>
    /// 获取或设置是否激活逻辑控制条件。
    /// </summary>
    public bool IsLogicControl
    {
      // Controls loading and saving of LogicControlCondition in the same way that IsUserLevel
      // controls UserLevelCondition.
      get { return GetProperty(IsLogicControlProperty); }
      set { SetProperty(IsLogicControlProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="LogicControlCondition"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<LogicControlConditionData> LogicControlConditionProperty = RegisterProperty<LogicControlConditionData>(
      c => c.LogicControlCondition, RelationshipTypes.Child);
    /// <summary>
    /// 获取或设置逻辑控制条件。
    /// </summary>
    [CanBeNull]
    public LogicControlConditionData LogicControlCondition
    {
      get { return GetProperty(LogicControlConditionProperty); }
      set { SetProperty(LogicControlConditionProperty, value); }
    }

    /// <summary>
    /// These three mappings expose the concrete children through their interfaces; each one returns
    /// null when its child was never built.
    /// </summary>
    ILogicControlConditionData IEffectiveConditionData.LogicControlCondition => LogicControlCondition;
    IUserLevelConditionData IEffectiveConditionData.UserLevelCondition => UserLevelCondition;
    IUserPermissionConditionData IEffectiveConditionData.UserPermissionCondition => UserPermissionCondition;

    /// <summary>
    /// 使用指定的数据传输对象初始化 <see cref="EffectiveConditionData"/> 类的新实例。
    /// </summary>
    /// <param name="dto">数据传输对象。</param>
    public EffectiveConditionData(EffectiveConditionDto dto)
    {
      using (BypassPropertyChecks)
      {
        // The flag is copied as it is, whatever the child data holds, so a true flag with no child
        // object is a valid state.
        IsUserLevel = dto.IsUserLevel;

        // For example, a DTO with IsUserLevel false and a filled UserLevelCondition leaves the
        // property null, and that stored data is lost on the next save.
        if (dto.IsUserLevel)
          UserLevelCondition = new UserLevelConditionData(dto.UserLevelCondition);

        IsUserPermission = dto.IsUserPermission;

        if (dto.IsUserPermission)
          UserPermissionCondition = new UserPermissionConditionData(dto.UserPermissionCondition);

        IsLogicControl = dto.IsLogicControl;

        if (dto.IsLogicControl)
          LogicControlCondition = new LogicControlConditionData(dto.LogicControlCondition);
      }
    }

    /// <summary>
    /// 将当前对象的数据保存到数据传输对象。
    /// </summary>
    /// <returns>数据传输对象。</returns>
    public EffectiveConditionDto SaveTo()
    {
      // All three flags are saved unconditionally, so reloading restores which sub-conditions are
      // active even when no child data is written.
      var dto = new EffectiveConditionDto
      {
        IsUserLevel = IsUserLevel,
        IsUserPermission = IsUserPermission,
        IsLogicControl = IsLogicControl
      };

      // With IsUserLevel true and UserLevelCondition null, an empty UserLevelConditionDto is
      // written, so the constructor has a DTO to build from on the next load.
      if (IsUserLevel)
        dto.UserLevelCondition = UserLevelCondition == null ? new UserLevelConditionDto() : UserLevelCondition.SaveTo();

      if (IsUserPermission)
        dto.UserPermissionCondition =
          UserPermissionCondition == null ? new UserPermissionConditionDto() : UserPermissionCondition.SaveTo();

      // Follows the same enabled-but-null rule as the two checks above, using an empty
      // LogicControlConditionDto.
      if (IsLogicControl)
        dto.LogicControlCondition = LogicControlCondition == null ? new LogicControlConditionDto() : LogicControlCondition.SaveTo();

      // Children whose flags are false are left unset in the returned DTO.
      return dto;
    }

  }
}
