namespace FenviDor.Hmi.Window {
    using System;

    using FenviDor.Hmi.Address;
    using FenviDor.Validation;

    /// <summary>
    /// Window action; the fields used depend on ExecuteType: BitAddress for BitSetting, WordAddress
    /// for WordSetting, MacroId for ExcuteMacro, SwitchPage and SwitchPageType for SwitchPage.
    /// </summary>
    [CheckTypePublic, CheckMemberPublic]
    public interface IHMIWindowActionModel {
        /// <summary>
        /// 执行操作的类型
        /// </summary>
        HMIWindowExecuteType ExecuteType { get; }

        /// <summary>
        /// 位设置
        /// </summary>
        IWritableAddress BitAddress { get; }

        /// <summary>
        /// 字设置
        /// </summary>
        IWritableAddress WordAddress { get; }

        /// <summary>
        /// 宏执行
        /// </summary>
        Guid MacroId { get; }

        /// <summary>
        /// 切换窗口
        /// </summary>
        Guid SwitchPage { get; }

        /// <summary>
        /// 窗体切换动作类型
        /// </summary>
        HMIWindowSwitchPageType SwitchPageType { get; }

    }
}
