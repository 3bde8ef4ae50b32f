/*
 * Tracks the current project, which is marked CanBeNull, and a flag for closing. It raises
 * ProjectLoaded and ProjectClosed, and it loads or checks projects by location and name.
 */
namespace FenviDor.Hmi.Project
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IHmiProjectService
    {
        [CanBeNull]
        IHmiProject CurrentProject { get; }

        bool IsProjectClosing { get; }

        event EventHandler<HmiProjectEventArgs> ProjectLoaded;

        event EventHandler<HmiProjectEventArgs> ProjectClosed;

        bool IsProjectOpened(string projectLocation, string projectName);

        void LoadProject(string projectLocation, string projectName);
    }
}
