namespace FenviDor.Components.Parts {
    /// <summary>
    /// 窗口中控件全局属性
    /// </summary>
    [System.Flags]
    public enum ControlSettings : uint {
        None = 0,
        /// <summary>
        /// 按下最小按键时间
        /// </summary>
        MinimunPressTime = 0x00000001,
        /// <summary>
        /// 操作前确认
        /// </summary>
        ConfirmBeforeOperation = 0x00000002,
        /// <summary>
        /// 记录操作
        /// </summary>
        RecordOperation = 0x00000004,
        /// <summary>
        /// 允许连续操作最小时间间隔
        /// </summary>
        MinimunOperationInterval = 0x00000008,
        All = MinimunPressTime | ConfirmBeforeOperation | RecordOperation | MinimunOperationInterval,
    }
}
