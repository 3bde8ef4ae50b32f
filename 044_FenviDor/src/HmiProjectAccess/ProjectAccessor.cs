/*
 * Gives read access to the current project and HMI project; neither is cached, so each property
 * read asks its service again.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace HmiProjectAccess
{
    internal class ProjectAccessor
    {
        public FsProject Project => FsProjectService.CurrentProject;

        [NotNull]
        public IHmiProject HmiProject
        {
            get { return HmiServices.ProjectService.CurrentProject; }
        }

        public ProjectAccessor()
        {
        }
    }
}
