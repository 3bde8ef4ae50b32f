/*
 * Passes the binding and unbinding of a graphic to its design item on to a binder chosen by the
 * factory, and adds the project held since construction. Bind and UnBind both look up the binder
 * from the design item's view and the graphic, then call the matching method with the same four
 * arguments. When the factory has no binder for the graphic, both calls do nothing.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    #region

    using System;
    using System.Windows;

    using Torvoto.Annotations;

    using FenviDor.GraphicsDesign;
    using FenviDor.Project;

    using ICSharpCode.WpfDesign;

    #endregion

    public class GraphicModelBinder : IGraphicModelBinder
    {
        #region Fields

        /// <summary>
        /// Handed to every binder call, so all graphics bound through this instance share one
        /// project.
        /// </summary>
        private readonly FsProject _project;

        private readonly IProjectViewBinderFactory _projectViewBinderFactory;

        #endregion

        #region Constructors and Destructors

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

            this._project = project;
            this._projectViewBinderFactory = projectViewBinderFactory;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The designItem must not be null, because its View is read before any check.
        /// </summary>
        public virtual void Bind(IGraphic graphic, DesignItem designItem)
        {
            var binder = this._projectViewBinderFactory.GetBinder(designItem.View, graphic);
            // A graphic type with no registered binder is skipped here and does not raise an
            // error.
            if (binder != null)
            {
                binder.Bind(designItem, designItem.View, graphic, this._project);
            }
        }

        /// <summary>
        /// It looks up the binder the same way Bind does, so a graphic unbinds through the same
        /// binder that bound it.
        /// </summary>
        public virtual void UnBind(IGraphic graphic, DesignItem designItem)
        {
            var binder = this._projectViewBinderFactory.GetBinder(designItem.View, graphic);
            if (binder != null)
            {
                binder.UnBind(designItem, designItem.View, graphic, this._project);
            }
        }
        #endregion
    }
}
