using System;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 窗体集合信息只读访问接口。
    /// 此接口仅作为窗体依赖属性和窗体内容的中转，不应当提供除读取外的任何操作
    /// </summary>
    public interface IReadonlyWindowService
    {
        /// <summary>
        /// 具有指定ID的窗体是否存在
        /// </summary>
        /// <param name="id">要判断的窗体ID</param>
        /// <returns>True表示存在，False表示不存在</returns>
        bool Exists(Guid id);

        /// <summary>
        /// 具有指定ID和指定类型的窗体是否存在
        /// </summary>
        /// <param name="windowType">要判断的窗口类型</param>
        /// <param name="id">要判断的窗体ID</param>
        /// <returns>True表示存在，False表示不存在</returns>
        bool Exists(WindowType windowType, Guid id);
    }
}
