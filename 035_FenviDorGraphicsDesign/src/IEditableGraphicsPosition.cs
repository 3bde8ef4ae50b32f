using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 可编辑的图形位置接口: a graphic's position whose place, size, limits and lock can be set.
    /// </summary>
    public interface IEditableGraphicsPosition : IGraphicsPosition, IGraphicPosition
    {
        /// <summary>
        /// 获取或设置图形是否锁定.
        /// </summary>
        new bool IsLocked { get; set; }
    }
}
