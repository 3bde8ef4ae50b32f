/*
 * Builds the user-authority segment from a permission config. Each permission entry adds one log
 * record, built by UserAuthLogMapper, to References. It also adds one password entry at the same
 * index in _sha256s, so the two stay aligned. The config's PasswordWithoutEncode value decides two
 * things: whether bit 1 of the segment flag is set, and whether each password is stored as padded
 * ASCII bytes or as the Sha256Encrypt result.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace UserAuthCompiler
{
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models;

    /// <summary>
    /// 用户权限生成数据扩展。
    /// </summary>
    internal static class UserAuthBuilder
    {
        /// <summary>
        /// 根据用户权限配置和生成上下文构建用户权限结构数据。
        /// </summary>
        /// <param name="config">用户权限配置模型。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <returns>用户权限结构数据。</returns>
        public static UserAuthSeg BuildUserAuthSegment(this object config, object buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var segment = new UserAuthSeg();
            if (GetPasswordWithoutEncode(config))
            {
                Torvoto.BitHelper.SetBitOn(ref segment._flag, 1);
            }

            var permissions = ((UserPermissionConfigModel)config).UserPermissionInfos;
            // The array is sized to the list count, so slot i always belongs to reference i. An
            // empty list gives an empty array and no references.
            segment._sha256s = new EncryptSha256[GetCount(permissions)];
            for (int i = 0; i < GetCount(permissions); i++)
            {
                UserPermissionModel permission = permissions[i];
                segment.References.Add((UserAuthLog)CreateUserAuthLog(permission, buildContext));
                // In plaintext mode, "abc" is padded with 29 '\0' characters and becomes 32 ASCII
                // bytes. A password longer than 32 characters is kept at its full length, because
                // PadRight never truncates.
                segment._sha256s[i] = new EncryptSha256
                {
                    _pswd = (byte[])(GetPasswordWithoutEncode(config)
                        ? GetPasswordBytes(GetAsciiEncoding(), PadRightString(GetUserPassword(permission), 32, '\0'))
                        : EncryptSha256Password(GetUserPassword(permission)))
                };
            }

            return segment;
        }

        /// <summary>
        /// 获取是否以明文保存密码
        /// </summary>
        /// <param name="config">用户权限配置模型</param>
        /// <returns>是否以明文保存密码</returns>
        internal static bool GetPasswordWithoutEncode(object config)
        {
            return ((UserPermissionConfigModel)config).PasswordWithoutEncode;
        }

        /// <summary>
        /// 获取用户权限列表数量
        /// </summary>
        /// <param name="list">用户权限列表</param>
        /// <returns>用户权限列表数量</returns>
        internal static int GetCount(object list)
        {
            // The list must really be a List<UserPermissionModel>; any other type fails the cast
            // with InvalidCastException.
            return ((List<UserPermissionModel>)list).Count;
        }

        /// <summary>
        /// 创建用户权限日志数据
        /// </summary>
        /// <param name="permission">用户权限模型</param>
        /// <param name="buildContext">生成上下文</param>
        /// <returns>用户权限日志数据</returns>
        internal static object CreateUserAuthLog(object permission, object buildContext)
        {
            return UserPermissionMapping.UserAuthLogMapper.BuildUserAuthLog(permission, buildContext);
        }

        /// <summary>
        /// 获取密码
        /// </summary>
        /// <param name="permission">用户权限模型</param>
        /// <returns>密码</returns>
        internal static object GetUserPassword(object permission)
        {
            return ((UserPermissionModel)permission).Password;
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="password">密码</param>
        /// <returns>加密后的密码</returns>
        internal static object EncryptSha256Password(object password)
        {
            return FenviDor.Build.Common.UsefulExtension.Sha256Encrypt((string)password);
        }

        /// <summary>
        /// 获取ASCII编码
        /// </summary>
        /// <returns>ASCII编码</returns>
        internal static object GetAsciiEncoding()
        {
            // Encoding.ASCII writes one byte per character and replaces each non-ASCII character
            // with '?'.
            return System.Text.Encoding.ASCII;
        }

        /// <summary>
        /// 右侧填充字符串
        /// </summary>
        /// <param name="value">字符串</param>
        /// <param name="totalWidth">长度</param>
        /// <param name="paddingChar">填充字符</param>
        /// <returns>填充后的字符串</returns>
        internal static object PadRightString(object value, int totalWidth, char paddingChar)
        {
            // If the string is already at least totalWidth long, PadRight returns it with the same
            // length.
            return ((string)value).PadRight(totalWidth, paddingChar);
        }

        /// <summary>
        /// 获取字节数组
        /// </summary>
        /// <param name="encoding">编码</param>
        /// <param name="value">字符串</param>
        /// <returns>字节数组</returns>
        internal static object GetPasswordBytes(object encoding, object value)
        {
            return ((System.Text.Encoding)encoding).GetBytes((string)value);
        }
    }
}
