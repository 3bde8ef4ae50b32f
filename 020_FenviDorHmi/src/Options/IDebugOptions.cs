/*
 * Read-only debug flags for the settings view, macros, conductor saving, window designer
 * diagnostics and views. No member has a setter, so callers can only read them.
 */
namespace FenviDor.Hmi.Options {
    using FenviDor.Validation;

    /// <summary>
    /// 调试选项
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IDebugOptions {
        /// <summary>
        /// 模块配置查看模式是否开启
        /// </summary>
        bool ViewSettingsDebugMode { get; }

        bool MacroDebugMode { get; }

        bool CheckConductorSavable { get; }

        /// <summary>
        /// 开启时打印窗口设计器诊断信息
        /// </summary>
        bool EnableWindowDesignerDiagnostic { get; }

        bool ViewDebugMode { get; }
    }
}
