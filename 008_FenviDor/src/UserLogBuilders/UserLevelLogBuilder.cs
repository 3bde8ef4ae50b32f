/*
 * Converts one user-level model into a UserGrdLog, packing the level into the flag word and
 * copying the password unless it matches the resolved no-password resource text.
 */
using System;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using System.Runtime.CompilerServices;

namespace UserLogBuilders
{
    static class UserLevelLogBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserGrdLog BuildUserLevelLog(this object userGrdInfo, object buildContext)
        {
            UserGrdLog result = default(UserGrdLog);
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            result = new UserGrdLog() { _flag = 1 };
            // The low byte stays 1 and the level is shifted into bits 8 and up; for example, Level
            // 3 gives 1 | 0x300 = 0x301.
            result._flag |= (uint)(((UserLevelModel)userGrdInfo).Level << 8);
            if (((UserLevelModel)userGrdInfo).Password != FenviDor.Services.Fs.StringParser.Parse("${res:HMI.NoPassword}"))
            {
                // When the model's password equals the resolved text, Password is left unassigned;
                // otherwise a null or empty value is stored as string.Empty.
                result.Password = string.IsNullOrEmpty(((UserLevelModel)userGrdInfo).Password) ? string.Empty : ((UserLevelModel)userGrdInfo).Password;
            }
            return result;
        }
    }
}
