/*
 * Contract that turns a Draw into a GraphicsBaseDto using a ConversionContext; both arguments and
 * the result are marked not-null.
 */
namespace Graphics.Transform
{
    using Torvoto.Annotations;
    using FenviDor.Hmi.Transform.Fd2000.Data;
    using FenviDor.GraphicsDesign;

    internal interface IGraphicsBuilder
    {
        [NotNull]
        GraphicsBaseDto Build([NotNull] Draw draw, [NotNull] ConversionContext context);
    }
}
