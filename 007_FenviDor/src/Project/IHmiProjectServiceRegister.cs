/*
 * Contract for registering a project's HMI services into a service container, given both project
 * models.
 */
using Torvoto.Annotations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace FenviDor.Project
{
    public interface IHmiProjectServiceRegister
    {
        void Register([NotNull] FsServiceContainer serviceContainer, [NotNull] FsProject project, [NotNull] IHmiProject hmiProject);
    }
}
