/*
 * Builds a UserGrdSeg with one UserLevelLogBuilder record per user level, in the order of
 * UserLevelInfos; an empty list gives a segment with no references.
 */
using System;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using System.Runtime.CompilerServices;
using UserLogBuilders;

namespace UserLevelBuilders
{
    static class UserLevelSegmentBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static UserGrdSeg BuildUserLevelSegment(this object levelConfig, object buildContext)
        {
            UserGrdSeg result = default(UserGrdSeg);
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            result = new UserGrdSeg();
            foreach (UserLevelModel userGrdInfo in ((UserLevelConfigModel)levelConfig).UserLevelInfos)
            {
                result.References.Add(UserLevelLogBuilder.BuildUserLevelLog(userGrdInfo, buildContext));
            }
            return result;
        }
    }
}
