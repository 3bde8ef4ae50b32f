/*
 * Event data carrying the IHmiProject that a reference event concerns; the project is required and
 * is set only once.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Project;

namespace FenviDor.Reference
{
    public class ReferenceEventArgs : EventArgs
    {
        public IHmiProject ProjectContext { get; private set; }

        public ReferenceEventArgs([NotNull] IHmiProject projectContext)
        {
            if (projectContext == null) throw new ArgumentNullException("projectContext");
            ProjectContext = projectContext;
        }
    }
}
