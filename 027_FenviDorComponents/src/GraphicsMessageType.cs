namespace FenviDor.Components {
    /// <summary>
    /// 图形编辑相关消息类型
    /// </summary>
    public enum GraphicsMessageType {
        /// <summary>
        /// 图形页面修改已被保存
        /// </summary>
        GraphicsTabSaved,
        /// <summary>
        /// 图形页面修改被取消
        /// </summary>
        GraphicsTabCanceled,
    }
}
