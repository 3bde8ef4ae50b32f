/*
 * Sends binding and unbinding of a view and its graphic model to a project-level binder that the
 * factory chooses, passing along the project held since construction; when no binder is found, the
 * call is skipped silently.
 */
namespace FenviDor.GraphicsDesigner.Binders { using System; using System.Windows; using Torvoto.Annotations; using FenviDor.GraphicsDesign; using FenviDor.Project; using FenviDor.Project.Project;
public class ViewBinder : IViewBinder
{
    /// <summary> 据此来构建绑定关系表 </summary> 
    private readonly FsProject project;
    /// <summary> 据此来构建绑定关系表 </summary> 
    private readonly IProjectViewBinderFactory projectViewBinderFactory;

    /// <summary>
    /// Both dependencies are checked here, so Bind and UnBind can use them without null checks.
    /// </summary>
    public ViewBinder([NotNull] FsProject project, [NotNull] IProjectViewBinderFactory projectViewBinderFactory)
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

    public void Bind(UIElement view, IGraphic model)
    {
        IProjectViewBinder binder = this.projectViewBinderFactory.GetBinder(view, model);
        // A null binder means the factory has nothing for this view and model, and the call
        // returns without error.
        if (binder == null)
        {
            return;
        }

        binder.Bind(null, view, model, this.project);
    }

    public void UnBind(UIElement view, IGraphic model)
    {
        // The binder is looked up again rather than kept from Bind, so ViewBinder holds no
        // per-view state.
        IProjectViewBinder binder = this.projectViewBinderFactory.GetBinder(view, model);
        if (binder == null)
        {
            return;
        }

        binder.UnBind(null, view, model, this.project);
    }
}
}
