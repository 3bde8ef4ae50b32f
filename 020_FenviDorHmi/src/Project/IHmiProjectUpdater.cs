/*
 * Updates the project in a directory for a given System.Version; both arguments are marked
 * NotNull.
 */
namespace FenviDor.Hmi.Project
{
    using Torvoto.Annotations;
    using Torvoto;
    using FenviDor.Validation;

    [CheckTypePublic, CheckMemberPublic]
    public interface IHmiProjectUpdater
    {
        void Update([NotNull] DirectoryName projectDirectory, [NotNull] System.Version documentVersion);
    }

}
