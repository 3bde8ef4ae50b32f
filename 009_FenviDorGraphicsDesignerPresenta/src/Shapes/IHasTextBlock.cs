/*
 * Exposes an element's TextBlock, which may be null, so callers must check it before use.
 */
using System.Windows.Controls;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    public interface IHasTextBlock
    {
        [CanBeNull]
        TextBlock TextBlock { get; }
    }
}
