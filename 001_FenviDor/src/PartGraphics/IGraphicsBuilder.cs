using Torvoto.Annotations;
using FenviDor.Hmi.Transform.Fd2000.Data;
using SqSPcXKW6osRsqL7RA;

namespace PartGraphics
{
    /// <summary>
    /// Part图形构建器。
    /// 实现此接口将Part转换为图形。
    /// </summary>
    internal interface IGraphicsBuilder
    {
        /// <summary>
        /// 转换Part图形。
        /// </summary>
        /// <param name="part">Part。</param>
        /// <param name="context">转换上下文。</param>
        [NotNull]
        FenviDor.GraphicsDesign.GraphicsBaseDto BuildGraphics([NotNull]Part part, [NotNull]ProcessingContext context);
    }
}
