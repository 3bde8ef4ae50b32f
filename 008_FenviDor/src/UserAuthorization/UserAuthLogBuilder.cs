/*
 * Converts a user permission model into a UserAuthLog: it copies name and logout time, sets flag
 * bits, and packs each permission description into one bit of an authority mask.
 */
using System;
using System.CodeDom.Compiler;
using FenviDor.Hmi.Models;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using Csla;
namespace UserAuthorization
{
    /// <summary>
    /// 用户权限变量生成扩展
    /// </summary>
    internal static class UserAuthLogBuilder
    {
        /// <summary>
        /// 生成用户权限变量
        /// </summary>
        /// <param name="model">实际的账户权限model</param>
        /// <param name="buildContext">变量需要归属的编译实例</param>
        /// <returns>生成的用户变量结构</returns>
        public static UserAuthLog ToAuthLog(this object model, object buildContext) 
        {
            UserAuthLog result = null;
            if ( buildContext == null )
              throw new ArgumentNullException( "buildContext" );
            UserPermissionModel userPermission = (UserPermissionModel)model;
            // Bit 0 of the flag is always set; full permission adds bit 1, giving 1 or 3.
            result = new UserAuthLog(){_flag= 1 };
            result.Name = userPermission.Name;
            result._escTm =(uint) userPermission.LogoutTime;
            if (userPermission.IsFullPermission) 
            {
               result._flag |= 2;
            }
            foreach (UserPermissionDescriptionModel permissionDesc in userPermission.PermissionDescriptions)
            {
                // SN is one-based: SN 1 sets 0x1, SN 3 sets 0x4; repeated SNs set one bit, and C#
                // masks the shift count, so SN 33 lands on bit 0.
                result._authVal |=  (uint)0x01 << ((int)permissionDesc.SN - 1);
            } 
            return result;
        }
    }
}
