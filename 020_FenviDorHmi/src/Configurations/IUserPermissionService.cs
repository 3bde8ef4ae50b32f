using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 用户授权接口.
    /// </summary>
    public interface IUserPermissionService
    {
        /// <summary>
        /// 获取用户授权字符串.
        /// </summary>
        IDictionary<int, string> GetUserPermissionPairs();
        /// <summary>
        /// 当前用户授权是否已存在.
        /// </summary>
        /// <param name="userPermission">The user permission.</param>
        bool IsUserPermissionExists(int userPermission);

        /// <summary>
        /// 打开授权配置
        /// </summary>
        bool? OpenUserPermissionConfiguration();
    }
}
