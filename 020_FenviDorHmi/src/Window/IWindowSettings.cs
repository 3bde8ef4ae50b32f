using System;
using System.ComponentModel;

using Torvoto.Annotations;
using Torvoto;

namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 表示一个窗口的配置
    /// </summary>
    public interface IWindowSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// 唯一标识
        /// </summary>
        Guid UniqueId { get; }

        /// <summary>
        /// 窗体ID
        /// </summary>
        int Id { get; }

        /// <summary>
        /// 窗体类型
        /// </summary>
        WindowType Type { get; }

        /// <summary>
        /// 窗体名称
        /// </summary>
        string Name { get; }

        /// <summary>
        /// 是否启用自定义说明
        /// </summary>
        bool UseCustomDescription { get; }

        /// <summary>
        /// 配置文件位置
        /// </summary>
        [NotNull]
        FileName ConfigFileName { get; }

        /// <summary>
        /// 修改Id
        /// </summary>
        /// <param name="id">修改后的Id</param>
        void ChangeId(int id);

        /// <summary>
        /// 窗体宽度
        /// </summary>
        int Width { get; }

        /// <summary>
        /// 窗体高度
        /// </summary>
        int Height { get; }
    } 
}
