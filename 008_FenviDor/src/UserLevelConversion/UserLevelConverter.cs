/*
 * Converts a user level configuration model into a UserLevelList, adding one record per entry of
 * UserLevelInfos in enumeration order, each made by UserLevelFactory.Create with the shared build
 * context.
 */
using Records.AsciiTags;

namespace UserLevelConversion
{
    /// <summary>
    /// 用户等级配置转换
    /// </summary>
    internal static class UserLevelConverter
    {
        /// <summary>
        /// 把用户等级配置转换为用户等级列表
        /// </summary>
        /// <param name="guiBuildContext">用户等级配置</param>
        /// <param name="buildContext">构建上下文</param>
        /// <returns>转换后的用户等级列表</returns>
        public static UserLevelList BuildUserLevelItems(this object guiBuildContext, object buildContext)
        {
            if (buildContext == null)
                throw new System.ArgumentNullException("buildContext");

            var toBuildContext = new UserLevelList();

            // guiBuildContext itself is not null-checked; a null value gets through the cast, and
            // reading UserLevelInfos then throws NullReferenceException.
            foreach (var item in ((FenviDor.Hmi.Models.UserLevelConfigModel)guiBuildContext).UserLevelInfos)
            {
                toBuildContext.GetItems().Add((AsciiTagRecord)CreateUserLevelItem(item, buildContext));
            }

            return toBuildContext;
        }

        internal static object CreateUserLevelItem(object userLevel, object buildContext)
        {
            return UserLevelFactory.Create(userLevel, buildContext);
        }
    }
}
