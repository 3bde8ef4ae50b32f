/*
 * Presents FsProjectService's static project state through IHmiProjectService. Properties and
 * events pass straight through. The methods turn a location and a name into a project file name
 * with HmiPathManager before checking a lock or loading the project.
 */
using System;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using FenviDor.Project;

namespace FenviDor.Services
{
    public class HmiProjectService : IHmiProjectService
    {
        #region Public Properties

        public IHmiProject CurrentProject
        {
            // Yields null while no project is open instead of failing on the missing project.
            get { return FsProjectService.CurrentProject == null ? null : FsProjectService.CurrentProject.ProjectContext; }
        }

        public bool IsProjectClosing
        {
            get { return FsProjectService.IsProjectClosing; }
        }

        #endregion Public Properties

        #region Public Events

        public event EventHandler<HmiProjectEventArgs> ProjectLoaded
        {
            // Handlers are stored on FsProjectService's static event, so they stay subscribed
            // after this instance is gone, until they are removed.
            add { FsProjectService.HmiProjectLoaded += value; }
            remove { FsProjectService.HmiProjectLoaded -= value; }
        }

        public event EventHandler<HmiProjectEventArgs> ProjectClosed
        {
            add { FsProjectService.HmiProjectClosed += value; }
            remove { FsProjectService.HmiProjectClosed -= value; }
        }

        #endregion Public Events

        #region Public Methods

        public bool IsProjectOpened(string projectLocation, string projectName)
        {
            string projectFileName = HmiPathManager.GetProjectFileName(projectLocation, projectName);
            // Whether a project is open is judged only by ProjectLock, not by comparing against
            // CurrentProject.
            return ProjectLock.IsLocked(projectFileName);
        }

        public void LoadProject(string projectLocation, string projectName)
        {
            string projectFileName = HmiPathManager.GetProjectFileName(projectLocation, projectName);
            FsProjectService.LoadProject(projectFileName);
        }

        #endregion Public Methods
    }
}
