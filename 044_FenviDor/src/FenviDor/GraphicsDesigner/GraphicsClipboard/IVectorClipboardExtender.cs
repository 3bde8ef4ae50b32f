/*
 * Lets the clipboard detect graphics in a WPF data object and read them out, with a separate check
 * for vector graphics.
 */
using System.Collections.Generic;
using System.Windows;

using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
namespace FenviDor.GraphicsDesigner.GraphicsClipboard
{
    public interface IVectorClipboardExtender
    {
        bool HasGraphics([NotNull] IDataObject dataObject);
        bool HasVectorGraphics([NotNull] IDataObject dataObject);

        /// <summary>
        /// Callers must handle a null result, and must pass non-null parameters.
        /// </summary>
        [CanBeNull]IEnumerable<IGraphic> GetGraphics([NotNull] IDataObject dataObject,
                                                     [NotNull] GraphicsClipboardParameters parameters);
    }
}
