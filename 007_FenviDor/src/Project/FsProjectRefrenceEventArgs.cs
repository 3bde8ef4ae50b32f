/*
 * Event data that pairs an FsProject with its IHmiProject context. The constructor rejects null
 * for either argument with ArgumentNullException, and both values stay fixed once built because
 * their setters are private.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Project;

namespace FenviDor.Project
{
    public class FsProjectRefrenceEventArgs : EventArgs
    {
        public FsProjectRefrenceEventArgs([NotNull] IHmiProject projectContext, [NotNull] FsProject project)
        {
            if (projectContext == null)
                throw new ArgumentNullException("projectContext");
            if (project == null)
                throw new ArgumentNullException("project");
            ProjectContext = projectContext;

            Project = project;
        }

        [NotNull]
        public IHmiProject ProjectContext { get; private set; }
        
        [NotNull]
        public FsProject Project { get; private set; }
    }
}
