/*
 * Offers only an existence check by Guid on the graph library.
 */
namespace FenviDor.Hmi.GraphLibrary {
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    /// 只读接口
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IReadonlyGraphLibraryService {
        bool Exists(System.Guid id);
    }
}
