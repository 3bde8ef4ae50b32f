/*
 * Links a designer view, its graphic model and the owning project, and later removes that link.
 */
using System.Windows;

using ICSharpCode.WpfDesign;

using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Project;
namespace FenviDor.GraphicsDesigner.Binders
{
    public interface IProjectViewBinder
    {
        void Bind([CanBeNull]DesignItem designItem, [NotNull] UIElement view, [NotNull] IGraphic model, [NotNull] FsProject project);
        /// <summary>
        /// Takes the same arguments as Bind, so designItem may be null here too.
        /// </summary>
        void UnBind([CanBeNull]DesignItem designItem, [NotNull] UIElement view, [NotNull] IGraphic model, [NotNull] FsProject project);
    }
}
