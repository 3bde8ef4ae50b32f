/*
 * A single read-only flag; callers cannot change it through this interface.
 */
namespace FenviDor.Hmi.Options {
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IGraphicsLibraryOptions {
        /// <summary>
        /// 指示是否为管理图形
        /// </summary>
        bool IsGraphicsLibraryAdmin { get; }
    }
}
