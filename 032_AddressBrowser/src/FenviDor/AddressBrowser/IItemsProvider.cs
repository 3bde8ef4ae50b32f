using System.Collections.Generic;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// 列表的数据源。虚拟列表需要知道到底有多少项，并且可以在任意的索引范围内获取项
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IItemsProvider<T>
    {
        /// <summary>
        /// 返回项的总数目
        /// </summary>
        int FetchCount();

        /// <summary>
        /// 返回某一索引范围内的项的集合
        /// </summary>
        /// <param name="startIndex">返回项的起始索引</param>
        /// <param name="count">返回项的最大数目</param>
        IList<T> FetchRange(int startIndex, int count);
    }
}
