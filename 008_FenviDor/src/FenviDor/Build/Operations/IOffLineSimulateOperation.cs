using Torvoto;
using Torvoto.Annotations;

namespace FenviDor.Build.Operations
{
    /// <summary>
    /// 离线仿真操作接口。
    /// </summary>
    public interface IOffLineSimulateOperation
    {
        /// <summary>
        /// 若当前正在进行离线仿真,则为<c>true</c>,否则为<c>false</c>。
        /// </summary>
        bool IsOffLineSimulating { get; }

        /// <summary>
        /// 离线仿真。
        /// </summary>
        /// <param name="projectFileName">项目文件名。<paramref name="projectFileName"/>必须为非空。</param>
        void OffLineSimulate([NotNull] FileName projectFileName);
    }
}
