namespace FenviDor.Hmi.Configurations.UserPermission
{
    /// <summary>
    /// 用户权限服务
    /// </summary>
    public interface IReadOnlyUserPermissionService
    {
        /// <summary>
        /// 当前权限值是否已经在配置文件中.
        /// </summary>
        bool Exists(int permissionId);
    }
}
