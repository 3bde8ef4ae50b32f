/*
 * Two read-only build flags; EnableBuildDiagnostic has no setter, so implementations decide its
 * value.
 */
namespace FenviDor.Hmi.Options {
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IBuildOptions {
        /// <summary>
        /// 模拟器构建是否开启调试模式，开启后会打印调试日志。
        /// </summary>
        bool EnableSimulatorDebugModel { get; }

        bool EnableBuildDiagnostic { get; }
    }
}
