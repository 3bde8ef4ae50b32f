/*
 * Converts a user permission configuration into a UserPermissionList. Each UserPermissionInfos
 * entry, together with the build context, goes to PermissionConverterHost.mfOAa17g5y, and the
 * results are added in source order.
 */
using FenviDor.Hmi.Models;

namespace UserPermissionMapping
{
    internal static class UserPermissionMapper
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static UserPermissionList ToUserPermissionList(
            this object config,
            object buildContext
        )
        {
            // Checked before the list is created, so a null context throws without producing any
            // entries.
            if (buildContext == null)
            {
                throw new System.ArgumentNullException(
                    "buildContext"
                );
            }

            var p =
                new UserPermissionList();

            // An empty UserPermissionInfos yields an empty list.
            foreach (var user in ((UserPermissionConfigModel)config).UserPermissionInfos)
            {
                p.yQxcCVNkCD()
                    .Add(
                        (UserPermissionEntry)PermissionConverterHost.mfOAa17g5y(user, buildContext)
                    );
            }

            return p;
        }
    }
}
