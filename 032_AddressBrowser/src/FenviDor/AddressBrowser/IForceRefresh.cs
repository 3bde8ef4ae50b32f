using System;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// This interface allows a data provider to force a list to reload
    /// its data due to some external event
    /// </summary>
    public interface IForceRefresh
    {
        /// <summary>
        /// 强制刷新列表，调用 IItemsProvider FetchCount, and FetchRange 可能会要求它触发这个事件
        /// </summary>
        event EventHandler ForceRefresh;
    }
}
