/*
 * Combines the read-only graphic position with a lock flag and property change notification for
 * observers.
 */
using System.ComponentModel;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 图形位置接口.
    /// </summary>
    public interface IGraphicsPosition : IReadonlyGraphicPosition, INotifyPropertyChanged
    {
        /// <summary>
        /// 获取图形是否锁定.
        /// </summary>
        bool IsLocked
        {
            get;
        }
    }
}
