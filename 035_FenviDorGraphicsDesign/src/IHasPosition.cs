using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 拥有位置的图形接口.
    /// </summary>
    public interface IHasPosition
    {
        /// <summary>
        /// 获取位置对象.
        /// </summary>
        /// <returns>
        /// 返回位置对象.
        /// </returns>
        [NotNull]
        IReadonlyGraphicPosition GetPosition();
    }
}
