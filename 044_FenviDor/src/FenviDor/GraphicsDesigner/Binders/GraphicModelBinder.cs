/*
 * Connects a designer item to its graphic model. It asks the factory for a binder matching the
 * graphic and, if one exists, passes it the item, the item's view, the graphic and the stored
 * project. Bind and UnBind use the same lookup, and a graphic with no binder is left untouched.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Binders
{
    public class GraphicModelBinder : IGraphicModelBinder
    {
        /// <summary>
        /// Passed to every binder call; set once in the constructor and never null.
        /// </summary>
        private readonly FsProject project;
        private readonly IProjectViewBinderFactory projectViewBinderFactory;

        public GraphicModelBinder([NotNull] FsProject project, [NotNull] IProjectViewBinderFactory projectViewBinderFactory)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }
            if (projectViewBinderFactory == null)
            {
                throw new ArgumentNullException("projectViewBinderFactory");
            }
            this.project = project;
            this.projectViewBinderFactory = projectViewBinderFactory;
        }

        /// <summary>
        /// The binder is looked up again on each call rather than cached.
        /// </summary>
        public virtual void Bind(IGraphic graphic, DesignItem designItem)
        {
            IProjectViewBinder projectViewBinder = this.projectViewBinderFactory.GetBinder(designItem.View, graphic);
            if (projectViewBinder == null)
                return;
            projectViewBinder.Bind(designItem, designItem.View, graphic, this.project);
        }

        public virtual void UnBind(IGraphic graphic, DesignItem designItem)
        {
            IProjectViewBinder projectViewBinder = this.projectViewBinderFactory.GetBinder(designItem.View, graphic);
            if (projectViewBinder == null)
                return;
            projectViewBinder.UnBind(designItem, designItem.View, graphic, this.project);
        }
    }
}
