/*
 * Wraps an FsProject as an IHmiProject. The project itself serves as the project information, a
 * service container is built from the project and this wrapper, and each instance gets a fresh
 * configuration set.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.Project
{
    public class HmiProject : IHmiProject
    {
        private readonly FsProject _project;

        public HmiProject([NotNull] FsProject project)
        {
            if (project == null)
                throw new ArgumentNullException("project");
            _project = project;
            // This runs before Configurations is assigned, so Configurations is still null if
            // anything reads it from here.
            Services = new FsServiceContainerImpl(_project, this);
            Configurations = new HmiProjectConfigurations();
        }

        #region IHmiProject Members

        public FsServiceContainer Services { get; private set; }

        public IHmiProjectInformation ProjectInformation
        {
            get { return _project; }
        }

        public IHmiProjectConfigurations Configurations { get; private set; }

        #endregion IHmiProject Members
    }
}
