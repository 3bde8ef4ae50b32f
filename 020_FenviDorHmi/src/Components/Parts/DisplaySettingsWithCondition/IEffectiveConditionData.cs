/*
 * Holds three checks: user level, user permission and logic control. Each is a bool paired with
 * its settings. The bools are separate members, so the contract allows more than one to be on at
 * once.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示条件控制中使用的有效条件设定的接口。
    /// </summary>
    public interface IEffectiveConditionData
    {
        /// <summary>
        ///     获取一个值，该值表示是否使用登录级别控制。
        /// </summary>
        bool IsUserLevel
        {
            get;
        }

        /// <summary>
        ///     获取登录级别控制的设定。
        /// </summary>
        IUserLevelConditionData UserLevelCondition
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值表示是否使用登录权限控制。
        /// </summary>
        bool IsUserPermission
        {
            get;
        }

        /// <summary>
        ///     获取登录权限控制的设定。
        /// </summary>
        IUserPermissionConditionData UserPermissionCondition
        {
            get;
        }

        /// <summary>
        ///     获取一个值，该值表示是否使用逻辑控制。
        /// </summary>
        bool IsLogicControl
        {
            get;
        }

        /// <summary>
        /// The logic control settings are a sequence of items, each of which names its kind and
        /// offers bit and word logic.
        /// </summary>
        ILogicControlConditionData LogicControlCondition
        {
            get;
        }
    }
}
