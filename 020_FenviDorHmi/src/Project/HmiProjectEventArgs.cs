/*
 * Event arguments that carry one project. The constructor rejects null with ArgumentNullException,
 * and the private setter keeps Project fixed afterwards.
 */
using System;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Project
{
    public class HmiProjectEventArgs : EventArgs
    {
        public HmiProjectEventArgs([NotNull] IHmiProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException("project");
            }

            Project = project;
        }

        [NotNull]
        public IHmiProject Project
        {
            get;
            private set;
        }
    }
}
