using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesign.GraphicsClipboard.Addition
{
    /// <summary>
    /// 图符库的附加数据的接口.
    /// </summary>
    public interface IGraphLibraryAddition
    {
        /// <summary>
        /// 按类型获取图符的对象.
        /// </summary>
        /// <param name="id">
        /// 要获取的图符对象的ID.
        /// </param>
        /// <returns>
        /// 返回指定类型的图符库中的图符对象,如果没有指定类型的图符,则返回null.
        /// </returns>
        [CanBeNull]
        IVectorGraphic GetGraph(System.Guid id);
    }
}
