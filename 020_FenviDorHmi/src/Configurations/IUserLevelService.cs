/*
 * Checks user levels, lists them as number-to-name pairs, and opens their configuration with a
 * nullable bool result.
 */
using System.Collections.Generic;

namespace FenviDor.Hmi.Configurations
{
    /// <summary>
    /// 用户等级服务.
    /// </summary>
    public interface IUserLevelService
    {
        bool IsUserLevelExists(int userLevel);
        IDictionary<int, string> GetUserLevelPairs();
        bool? OpenUserLevelConfiguration();
    }
}
