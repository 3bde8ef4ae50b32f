namespace FenviDor.Hmi.TextLibrary {
    using Torvoto.Annotations;
    using Torvoto.Collection;
        using System;
    using FenviDor.Validation;

    /// <summary>
    /// 文本库的只读服务接口
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IReadonlyTextLibraryService {
        /// <summary>
        /// Blocking in Release mode
        /// </summary>
        [NotNull]
        IKeyBasedReadonlyCollection<System.Guid, ITextLibraryItem> Items { get; }
    }
}
