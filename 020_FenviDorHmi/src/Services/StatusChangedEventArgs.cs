using System;

namespace FenviDor.Hmi.Services
{
    /// <summary>
    /// 配置状态信息更改事件参数
    /// </summary>
    public class StatusChangedEventArgs : EventArgs
    {
        /// <summary>
        /// 变更前状态值
        /// </summary>
        public int OldValue { get; set; }

        /// <summary>
        /// 变更后状态值
        /// </summary>
        public int NewValue { get; set; }

        /// <summary>
        /// 初始化构造函数
        /// </summary>
        /// <param name="oldValue">变更前状态值</param>
        /// <param name="newValue">变更后状态值</param>
        public StatusChangedEventArgs(int oldValue, int newValue)
        {
            // Both values are stored unchecked and stay settable. A handler can therefore see
            // equal values, or values changed by an earlier handler.
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
