using Torvoto.Services;

namespace BuildContexts
{
    /// <summary>
    /// 构建用的服务集：宿主按类型加入服务（AddService），构建各步按类型取用（GetRequiredService）。
    /// </summary>
    internal class ServiceContainer : ServiceContainerBase
    {
    }
}
