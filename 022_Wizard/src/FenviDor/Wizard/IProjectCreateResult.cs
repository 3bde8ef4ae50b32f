/*
 * Read-only outcome of project creation, with a success flag, project file name, name and
 * location.
 */
namespace FenviDor.Wizard
{
    public interface IProjectCreateResult
    {
        bool Success { get; }

        string ProjectFileName { get; }

        string Name { get; }

        string Location { get; }
    }
}
