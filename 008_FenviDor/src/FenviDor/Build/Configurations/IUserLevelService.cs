using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.UserLevel;
using FenviDor.Hmi.Models;

namespace FenviDor.Build.Configurations {
    /// <summary>
    /// 用户级别服务：构建时按工程的用户级别配置初始化。
    /// </summary>
    public interface IUserLevelService : IReadOnlyUserLevelService {
        void Inititalize([NotNull]UserLevelConfigModel userLevelConfig);
    }
}
