/*
 * Contract for rendering from a ConversionContext, which callers must pass non-null.
 */
namespace Graphics.Rendering
{
    using Torvoto.Annotations;

    internal interface IRenderTarget
    {
        void Render([NotNull] ConversionContext context);
    }
}
