/*
 * Event data that carries the project an event concerns; the constructor rejects null, so handlers
 * can read Project without a null check.
 */
using Torvoto.Annotations;
using System;

namespace FenviDor.Project
{
    public class FsProjectEventArgs : EventArgs
    {
        [NotNull]
        public FsProject Project { get; private set; }

        public FsProjectEventArgs([NotNull] FsProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            Project = project;
        }
    }
}
