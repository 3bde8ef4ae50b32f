/*
 * Stores a user-level configuration given to Inititalize and answers whether a level number
 * appears among its UserLevelInfos. Inititalize must run before Exists.
 */
using System;
using System.Linq;

using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.UserLevel;
using FenviDor.Hmi.Models;

namespace FenviDor.Build.Configurations {
    /// <summary>
    /// 用户级别服务
    /// </summary>
    public class UserLevelService : IUserLevelService, IReadOnlyUserLevelService {

        private UserLevelConfigModel _userLevelConfigModel;

        /// <inheritdoc />
        public void Inititalize([NotNull]UserLevelConfigModel userLevelConfig) {
            _userLevelConfigModel = userLevelConfig ?? throw new ArgumentNullException(nameof(userLevelConfig));
        }

        /// <inheritdoc />
        public Boolean Exists(Int32 level) {
            // Linear scan by Level; for example, configured levels 1, 3 and 5 give true for 3 and
            // false for 2.
            return _userLevelConfigModel.UserLevelInfos.Any(t => t.Level == level);
        }
    }
}
