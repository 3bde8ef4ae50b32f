/*
 * Exposes the current file-system project and HMI project, reading each from its static service on
 * every get without caching.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace HmiProjectAccess
{
    internal class ProjectLocator
    {
        public FsProject CurrentFsProject
        {
            get { return FsProjectService.CurrentProject; }
        }

        [NotNull]
        public FenviDor.Hmi.Project.IHmiProject HmiProject
        {
            get { return HmiServices.ProjectService.CurrentProject; }
        }
    }
}
