/*
 * Supplies extra rectangles that a design item can snap to during placement.
 */
using System.Collections.Generic;
using System.Windows;
using ICSharpCode.WpfDesign;

using Torvoto.Annotations;
namespace FenviDor.GraphicsDesigner.Extensions
{
    public interface IPlacementStrategy
    {
        /// <summary>
        /// The result is marked never null.
        /// </summary>
        [NotNull]
        IEnumerable<Rect> GetExtraSnapBounds([NotNull] DesignItem designItem, Rect bounds);
    }
}
