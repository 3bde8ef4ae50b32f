using System;
using Torvoto.Annotations;
using DeviceHosting;

namespace BuildContexts
{
    /// <summary>
    /// 构建上下文（以 StudioServiceContainer 提供服务的一版）：ProjectBuildSupport.BuildProjectController 实现它，
    /// 调用者按此名取用。
    /// </summary>
    internal interface BuildContext
    {
        /// <summary>
        /// 构建用的服务；工程初始化前为 null。
        /// </summary>
        StudioServiceContainer Services { get; }

        /// <summary>
        /// 当前构建的窗口。
        /// </summary>
        Guid CurrentWindow { get; set; }

        /// <summary>
        /// 当前构建的子处理器序号；构建主处理器时为 null。
        /// </summary>
        int? CurrentSubCPUIndex { get; set; }
    }
}
