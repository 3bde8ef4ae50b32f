/*
 * PermissionId is nullable, so null is a state of its own, distinct from every id including zero.
 */
namespace FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition
{
    /// <summary>
    ///     表示条件控制中登录权限控制的设定接口。
    /// </summary>
    public interface IUserPermissionConditionData
    {
        /// <summary>
        ///     获取登录权限的编号。
        /// </summary>
        int? PermissionId
        {
            get;
        }
    }
}
