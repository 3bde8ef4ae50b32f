/*
 * Facts about the project: its directory and file name as typed values, HMI and PLC enable flags,
 * a name, and a compatibility string.
 */
namespace FenviDor.Hmi.Project {
    using Torvoto.Annotations;
    using Torvoto;
    using FenviDor.Validation;

    /// <summary>
    /// 人机项目信息
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IHmiProjectInformation {
        /// <summary>
        ///   获取当前人机项目所在的文件夹全名。
        /// </summary>
        [NotNull]
        DirectoryName ProjectDirectory { get; }

        /// <summary>
        ///   获取人机项目的完全名
        /// </summary>
        [NotNull]
        FileName FileName { get; }

        /// <summary>
        /// EnableHMI and EnablePLC are separate flags, so both can be true at once.
        /// </summary>
        bool EnableHMI { get; }

        bool EnablePLC { get; }

        string Name { get; }

        string CompatibleOEM { get; }
    }
}
