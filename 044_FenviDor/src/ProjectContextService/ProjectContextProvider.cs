/*
 * Gives access to the open project's context and registers itself as the provider when
 * constructed.
 */
using ProjectModel = FenviDor.Hmi.Project.IHmiProject;
using FenviDor.GraphicsDesign.Services;
using FenviDor.Project;
using System;

namespace ProjectContextService {
  partial class ProjectContextProvider : IProjectContextProvider{

    /// <summary>
    /// Never returns null: throws InvalidOperationException when no project is open or the open
    /// project has no context.
    /// </summary>
    public ProjectModel ProjectContext {
      get{
        if (FsProjectService.CurrentProject == null) {
          throw new InvalidOperationException("当前工程未打开。");
        }

        var projectContext = FsProjectService.CurrentProject.ProjectContext;
        if (projectContext == null) {
          throw new InvalidOperationException("当前工程上下文为null。");
        }

        return projectContext;
      }
    }

    public ProjectContextProvider(){
      RegisterProvider(this);
    }
  }
}
