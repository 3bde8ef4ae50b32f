using System.Collections.Generic;

namespace FenviDor.AddressBrowser
{
    /// <summary>
    /// 项目提供程序，用于帮助 VurtualizationList 中更好的数据呈现
    /// </summary>
    public interface IItemsProvider<T>
    {
        /// <summary>
        /// 返回项目个数
        /// </summary>
        /// <returns>项目个数</returns>
        int FetchCount();
        /// <summary>
        /// 返回指定索引的只读集合
        /// </summary>
        /// <param name="startIndex">开始索引</param>
        /// <param name="count">数量</param>
        IList<T> FetchRange(int startIndex, int count);
    }
}
