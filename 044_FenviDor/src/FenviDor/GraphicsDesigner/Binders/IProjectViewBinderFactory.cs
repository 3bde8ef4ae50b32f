/*
 * Picks the binder for a given view and graphic model.
 */
using System.Windows;

using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
namespace FenviDor.GraphicsDesigner.Binders
{
    public interface IProjectViewBinderFactory
    {
        /// <summary>
        /// May return null, so callers must check before binding.
        /// </summary>
        [CanBeNull]IProjectViewBinder GetBinder([NotNull] UIElement view, [NotNull]IGraphic model);
    }
}
