/*
 * Keeps a user-permission configuration, set through Inititalize, in a publicly readable property
 * and checks whether a permission id is defined anywhere in it. Exists should be called only after
 * Inititalize.
 */
using System;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Configurations.UserPermission;
using FenviDor.Hmi.Models;

namespace FenviDor.Build.Configurations {
    /// <summary>
    /// 用户权限服务
    /// </summary>
    public class UserPermissionService : IUserPermissionService, IReadOnlyUserPermissionService {

        /// <inheritdoc />
        public UserPermissionConfigModel UserPermissionConfig { get; private set; }

        /// <inheritdoc />
        public void Inititalize([NotNull]UserPermissionConfigModel userPermissionConfig) {
            this.UserPermissionConfig = userPermissionConfig ?? throw new ArgumentNullException(nameof(userPermissionConfig));
        }

        /// <inheritdoc />
        public Boolean Exists(Int32 permissionId) {
            // Flattens the PermissionDescriptions of every UserPermissionInfo and matches on SN.
            // An id counts as present if any group lists it, even if that is only one entry.
            return this.UserPermissionConfig.UserPermissionInfos.SelectMany(userPermissionInfo => userPermissionInfo.PermissionDescriptions).Any(permissionDescription => permissionDescription.SN == permissionId);
        }
    }
}
