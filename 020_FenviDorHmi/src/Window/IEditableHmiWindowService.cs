namespace FenviDor.Hmi.Window {
    using Torvoto.Annotations;
    using FenviDor.Validation;

    /// <summary>
    ///   表示可编辑的人机窗口管理服务接口。
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IEditableHmiWindowService {
        /// <summary>
        ///   获取窗口编辑管理器。
        /// </summary>
        [NotNull]
        IHmiWindowManagerEditor WindowManagerEditor { get; }
    }
}
