/*
 * Turns a user-level config into a UserGrdSeg. Each UserLevelInfos entry is passed, in list order,
 * to UserLogBuilder.BuildUserLog, and the result is appended to References.
 */
using System;

namespace UserLevelCompiler
{
    using Torvoto.Services;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models;

    /// <summary>
    /// 生成用户级别配置数据扩展。
    /// </summary>
    internal static class UserLevelBuilder
    {
        /// <summary>
        ///  生成用户级别配置数据扩展。
        /// </summary>
        /// <param name="config">用户级别配置模型。</param>
        /// <param name="buildContext">生成上下文。</param>
        /// <returns>用户级别配置数据。</returns>
        public static UserGrdSeg BuildUserLevelSegment(this object config, object buildContext)
        {
            // Only the build context is checked here; it is then passed on unchanged to every
            // per-level call.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            var segment = new UserGrdSeg();
            // An empty level list yields a segment with no references. The reference order follows
            // the order of the list.
            foreach (UserLevelModel level in ((UserLevelConfigModel)config).UserLevelInfos)
            {
                segment.References.Add((UserGrdLog)CreateUserLog(level, buildContext));
            }

            return segment;
        }

        /// <summary>
        /// 生成单个用户等级日志数据
        /// </summary>
        /// <param name="level">用户等级模型</param>
        /// <param name="buildContext">生成上下文</param>
        /// <returns>用户等级日志数据</returns>
        internal static object CreateUserLog(object level, object buildContext)
        {
            // The result is returned as object, so the caller must cast it back to UserGrdLog.
            return UserLogCompiler.UserLogBuilder.BuildUserLog(level, buildContext);
        }
    }
}
