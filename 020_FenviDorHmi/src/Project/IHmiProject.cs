/*
 * An HMI project as callers see it: its service container, its information and its configuration
 * files. All three are marked NotNull, so callers can use them without null checks.
 */
namespace FenviDor.Hmi.Project {
    using Torvoto.Annotations;
    using FenviDor.Hmi.Services;
    using FenviDor.Validation;

    /// <summary>
    /// 人机项目
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IHmiProject {
        [NotNull]
        FsServiceContainer Services { get; }

        /// <summary>
        /// 获取工程所包含的信息
        /// </summary>
        [NotNull]
        IHmiProjectInformation ProjectInformation { get; }

        /// <summary>
        /// 获取工程所包含的配置文件（.ceconfigure）
        /// </summary>
        [NotNull]
        IHmiProjectConfigurations Configurations { get; }
    }
}
