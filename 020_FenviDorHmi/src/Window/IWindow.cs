using System;

namespace FenviDor.Hmi.Window  
{
    /// <summary>
    /// 表示一个窗体实体
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// 窗体唯一ID
        /// </summary>
        Guid UniqueId { get; }

        /// <summary>
        /// 窗体类型
        /// </summary>
        WindowType Type { get; }

        /// <summary>
        /// 窗体名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 窗体ID
        /// </summary>
        int Id { get; }
    }
}
