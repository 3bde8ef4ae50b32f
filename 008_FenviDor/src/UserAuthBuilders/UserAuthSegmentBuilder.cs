/*
 * Builds a UserAuthSeg from a permission config, adding one auth-log reference and one password
 * entry per user, in list order. This keeps the position of each entry in _sha256s aligned with
 * its reference. The PasswordWithoutEncode setting chooses between raw padded bytes and
 * Sha256Encrypt output, and also sets a flag bit.
 */
using System;
using System.Text;
using FenviDor.Hmi.Models;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;
using System.Runtime.CompilerServices;
using UserAuthorization;

namespace UserAuthBuilders
{
    static class UserAuthSegmentBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserAuthSeg BuildUserAuthSegment(this object permissionConfig, object buildContext)
        {
            UserAuthSeg result =default(UserAuthSeg);
            int loopCount = default(int);
            UserPermissionModel item = null;
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            result = new UserAuthSeg();
            // The array is sized to the user count, so an empty list gives an empty array and no
            // references.
            result._sha256s = new EncryptSha256[((UserPermissionConfigModel)permissionConfig).UserPermissionInfos.Count];
            loopCount = 0;
            while (loopCount < ((UserPermissionConfigModel)permissionConfig).UserPermissionInfos.Count)
            {
                item = ((UserPermissionConfigModel)permissionConfig).UserPermissionInfos[loopCount];
                result.References.Add(UserAuthLogBuilder.ToAuthLog(item, buildContext));
                // Raw mode pads with NUL characters to at least 32 characters without truncating
                // longer passwords, and ASCII encoding turns non-ASCII characters into '?'.
                result._sha256s[loopCount] = new EncryptSha256() { _pswd = ((UserPermissionConfigModel)permissionConfig).PasswordWithoutEncode ? System.Text.Encoding.ASCII.GetBytes(item.Password.PadRight(32, (char)0)) : UsefulExtension.Sha256Encrypt(item.Password) };
                loopCount++;
            }
            if (((UserPermissionConfigModel)permissionConfig).PasswordWithoutEncode)
            {
                // SetBitOn is called with 1 on _flag, so the stored flag tells which password form
                // was written.
                Torvoto.BitHelper.SetBitOn(ref result._flag, 1);
            }
            return result;
        }
    }
}
