/*
 * Converts a user permission model into a UserAuthLog record, copying its name and logout time and
 * packing its full-permission setting and permission list into flag bits.
 */
using System;
using FenviDor.Hmi.Models;
using FenviDor.Build.Common.Structs;

namespace UserPermissionMapping
{
    static class UserAuthLogMapper
    {
        public static UserAuthLog BuildUserAuthLog(this object model, object buildContext)
        {
            UserAuthLog log;
            if (buildContext == null) throw new ArgumentNullException("buildContext");

            log = new UserAuthLog()
            {
                _flag = 1
            };
            log.Name = ((UserPermissionModel)model).Name;
            log._escTm = (uint)((UserPermissionModel)model).LogoutTime;
            if (((UserPermissionModel)model).IsFullPermission)
                log._flag = log._flag | 2;
            foreach (var item in ((UserPermissionModel)model).PermissionDescriptions)
            {
                // Each permission's SN, counting from 1, sets one bit: SN 1 sets 1 and SN 3 sets
                // 4, so holding both gives 5.
                log._authVal |= (uint)1 << (item.SN - 1);
            }
            return log;
        }
    }
}
